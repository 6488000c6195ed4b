/*
 * Sets up one castle battle on this CastleCombat instance and then exposes its state to callers.
 * startBattle clears the per-battle lists and counters, places the keep, and turns the defender's
 * element list and the compressed 118 by 118 building, defender and attacker maps into
 * BattleBuilding and BattleTroop objects with fresh IDs. It then builds the castle layout from
 * them, seeds turret, ballista, bombard, tunnel and pillage clocks, and runs the sally-forth,
 * surprise-attack, last-stand, route and obstacle setup. Last, it drops attackers standing on
 * defender obstacles. setAsBanditCamp must run before startBattle for bandit-camp aggression to
 * apply, and startBattle clears none of the camp or AI flags. The remaining methods read results,
 * merge the building, defender and attacker lists into shared or cached lists, and hand out maps
 * and projectile lists.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes {
        public partial class CastleCombat {
            /// <summary>
            /// Returns the same CastleLayout it stores in castleLayout. Listed elements keep their
            /// own IDs. Map buildings, map defenders and map attackers then take consecutive IDs,
            /// starting one past the highest listed ID, or from 1 when castleElements is null. A
            /// null compressed map simply skips that stage.
            /// </summary>
            public CastleLayout startBattle(WorldData wData, byte[] compressedCastleMap, byte[] compressedCastleDamageMap,
                byte[] compressedDefenderMap, byte[] compressedAttackerMap, int numDefendingArchers,
                int numDefendingPeasants, int numDefendingPikemen, int numDefendingSwordsmen, int keepLevel,
                List<CastleElement> castleElements, System.DateTime nowTime, CastleResearchData defenderResearch,
                CastleResearchData attackerResearch,
                int pillageInfo, int ransackCount, int raidCount, int newLandType, bool ignoreForestSetup) {

                worldData = wData;
                landType = newLandType;
                // The card rewrites below, and later reads of defenderResearchData and
                // attackerResearchData, act on these Clone results rather than on the passed
                // objects. The tunnel setup further down still reads the defenderResearch
                // parameter directly.
                defenderResearchData = defenderResearch.Clone();
                attackerResearchData = attackerResearch.Clone();

                // Each of the defender's ten card slots is replaced by what CardTypes.getCardType
                // returns for its current value.
                defenderResearchData.cardInPlay1 = CardTypes.getCardType(defenderResearchData.cardInPlay1);
                defenderResearchData.cardInPlay2 = CardTypes.getCardType(defenderResearchData.cardInPlay2);
                defenderResearchData.cardInPlay3 = CardTypes.getCardType(defenderResearchData.cardInPlay3);
                defenderResearchData.cardInPlay4 = CardTypes.getCardType(defenderResearchData.cardInPlay4);
                defenderResearchData.cardInPlay5 = CardTypes.getCardType(defenderResearchData.cardInPlay5);
                defenderResearchData.cardInPlay6 = CardTypes.getCardType(defenderResearchData.cardInPlay6);
                defenderResearchData.cardInPlay7 = CardTypes.getCardType(defenderResearchData.cardInPlay7);
                defenderResearchData.cardInPlay8 = CardTypes.getCardType(defenderResearchData.cardInPlay8);
                defenderResearchData.cardInPlay9 = CardTypes.getCardType(defenderResearchData.cardInPlay9);
                defenderResearchData.cardInPlay10 = CardTypes.getCardType(defenderResearchData.cardInPlay10);


                // The attacker's ten card slots go through the same CardTypes.getCardType
                // replacement as the defender's.
                attackerResearchData.cardInPlay1 = CardTypes.getCardType(attackerResearchData.cardInPlay1);
                attackerResearchData.cardInPlay2 = CardTypes.getCardType(attackerResearchData.cardInPlay2);
                attackerResearchData.cardInPlay3 = CardTypes.getCardType(attackerResearchData.cardInPlay3);
                attackerResearchData.cardInPlay4 = CardTypes.getCardType(attackerResearchData.cardInPlay4);
                attackerResearchData.cardInPlay5 = CardTypes.getCardType(attackerResearchData.cardInPlay5);
                attackerResearchData.cardInPlay6 = CardTypes.getCardType(attackerResearchData.cardInPlay6);
                attackerResearchData.cardInPlay7 = CardTypes.getCardType(attackerResearchData.cardInPlay7);
                attackerResearchData.cardInPlay8 = CardTypes.getCardType(attackerResearchData.cardInPlay8);
                attackerResearchData.cardInPlay9 = CardTypes.getCardType(attackerResearchData.cardInPlay9);
                attackerResearchData.cardInPlay10 = CardTypes.getCardType(attackerResearchData.cardInPlay10);

                // A new layout object is made for every battle. buildCastleLayoutCombat fills it
                // further down, and it is returned at the end.
                castleLayout = new CastleLayout();

                // Every per-battle collection, counter and mode flag is reset here, so one
                // instance can host a new battle after an earlier one. The camp and AI flags set
                // by the setAs methods are not among them.
                buildingsList.Clear();
                defenderList.Clear();
                attackerList.Clear();
                pitList.Clear();
                treasureList.Clear();
                attackersOffMapList.Clear();
                turretList.Clear();
                ballistaList.Clear();
                bombardList.Clear();
                captainsList.Clear();
                cataTargData.Clear();
                arrowList.Clear();
                rocksList.Clear();
                fireList.Clear();
                // Array.Clear with a single argument zeroes every element of fireMap, whatever its
                // size or rank.
                Array.Clear(fireMap);
                castleElementsDestroyed.Clear();
                castleElementsDestroyedNOT.Clear();
                tunnelBuilding = null;
                tunnelMode = 0;
                ransackMode = false;
                raidMode = false;
                numReinforcementPeasantsKilled = 0;
                numReinforcementArchersKilled = 0;
                numReinforcementPikemenKilled = 0;
                numReinforcementSwordsmenKilled = 0;
                numCastleInfrastructureDestroyed = 0;
                lastTickRebuild = -1000;
                lastTickKnightRebuild = -1000;
                knightMapType = 0;
                lastNumCatapults = -1000;

                // keepLevel is clamped to 1..CASTLE_PIECE_KEEP10 because it becomes the keep's
                // element type, and element types in that range are keep types; the turret lookup
                // later indexes with keepType - 1.
                if (keepLevel < 1) {
                    keepLevel = 1;
                }
                if (keepLevel >= CastlesCommon.CASTLE_PIECE_KEEP10) {
                    keepLevel = CastlesCommon.CASTLE_PIECE_KEEP10;
                }

                // keepType keeps the clamped level. It sets the keep's element type, and keepType
                // minus one picks the turret layout for the four turret clocks below.
                keepType = keepLevel;

                //	creating keep on map
                BattleBuilding keep = new BattleBuilding();
                // Every piece created in this method copies this completion time, set 100 days
                // before nowTime, so all of them count as finished at battle start. The keep sits
                // at the fixed tile (58, 59) and uses ID -1, which the counter-assigned IDs (1 and
                // up) never reach.
                keep.completionTime = nowTime.AddDays(-100);
                keep.elementType = (byte) keepType;
                keep.elementID = -1;
                keep.xPos = 58;
                keep.yPos = 59;
                // The keep is always the first entry in buildingsList, ahead of any listed or
                // mapped building.
                buildingsList.Add(keep);

                // nextElementID tracks the highest element ID seen so far; new elements from the
                // compressed maps take IDs after it so they cannot collide with the listed elements.
                long nextElementID = 1L;

                // Build defender stuff from the defender layout first.
                if (castleElements != null) {
                    // One pass over the defender's saved elements, split into bands by element
                    // type.
                    foreach (CastleElement x in castleElements) {
                        // Types below 69 are treated as buildings and 69 to 89 as defender troops.
                        // Types of 90 or above are ignored in this pass.
                        if ((x.elementType) < 69) {
                            // A listed building is taken only when three things hold: it finished
                            // before nowTime, it is not a keep type (the keep was already placed
                            // above), and it is not a pit with damage above zero. For example, a
                            // pit with damage 0.5 is left out, and so is any building whose
                            // completionTime is later than nowTime.
                            if (x.completionTime < nowTime && (x.elementType < 1 || x.elementType > CastlesCommon.CASTLE_PIECE_KEEP10)
                                && !(x.elementType == CastlesCommon.CASTLE_PIECE_PIT && x.damage > 0f)) {
                                BattleBuilding building = new BattleBuilding();
                                building.completionTime = keep.completionTime;
                                building.elementID = x.elementID;
                                building.elementType = x.elementType;
                                building.damage = x.damage;
                                building.xPos = x.xPos;
                                building.yPos = x.yPos;
                                buildingsList.Add(building);

                                // Pits are kept both in buildingsList and in pitList. The else-if
                                // chain below puts each building into at most one of the turret,
                                // tunnel, ballista, treasure or bombard groups.
                                if (building.elementType == CastlesCommon.CASTLE_PIECE_PIT) {
                                    pitList.Add(building);
                                }

                                // nextElementID only grows, so after the pass it holds the larger
                                // of 1 and the highest listed ID.
                                if (building.elementID > nextElementID) {
                                    nextElementID = building.elementID;
                                }
                                if (building.elementType == 41) {
                                    turretList.Add(building);
                                }
                                else if (building.elementType == 43) {
                                    // Only the first type-43 element in the list becomes
                                    // tunnelBuilding; later ones stay ordinary buildings. A
                                    // type-43 cell in the castle map below replaces it regardless.
                                    if (tunnelBuilding == null) {
                                        tunnelBuilding = building;
                                    }
                                }
                                else if (building.elementType == 42) {
                                    ballistaList.Add(building);
                                }
                                else if (building.elementType == CastlesCommon.CASTLE_PIECE_CHEST || building.elementType == CastlesCommon.CASTLE_PIECE_STATUE) {
                                    treasureList.Add(building);
                                }
                                else if (building.elementType == 44) {
                                    bombardList.Add(building);
                                }
                            }
                        }
                        else if ((x.elementType) < 90) {
                            // A listed defender keeps its saved ID, damage and reinforcement
                            // flags, and its starting tile also becomes its home tile.
                            BattleTroop troop = new BattleTroop();
                            troop.defender = true;
                            troop.completionTime = keep.completionTime;
                            troop.elementID = x.elementID;
                            troop.damage = x.damage;
                            troop.homeX = troop.xPos = x.xPos;
                            troop.homeY = troop.yPos = x.yPos;
                            troop.elementType = x.elementType;
                            troop.reinforcement = x.reinforcement;
                            troop.vassalReinforcements = x.vassalReinforcements;

                            // Only elements saved with aggressiveDefender set are checked.
                            // Peasants, swordsmen and pikemen, under either their normal or their
                            // aggressive code, stay aggressive only when the layout value at their
                            // tile is 0, a keep type, a pit, a chest or a statue. Any other tile
                            // value turns the flag off. Troop types not named in the switch leave
                            // aggressiveDefender at its default.
                            if (x.aggressiveDefender) {
                                switch(troop.elementType) {
                                    case CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT:
                                    case CastlesCommon.CASTLE_UNIT_AGGRESSIVEDEFENDER_PEASANT: {
                                        if (castleLayout.map[troop.xPos, troop.yPos] == 0
                                            || (castleLayout.map[troop.xPos, troop.yPos] >= 1
                                                && castleLayout.map[troop.xPos, troop.yPos] <= CastlesCommon.CASTLE_PIECE_KEEP10)
                                                    || castleLayout.map[troop.xPos, troop.yPos] == CastlesCommon.CASTLE_PIECE_PIT
                                                    || castleLayout.map[troop.xPos, troop.yPos] == CastlesCommon.CASTLE_PIECE_CHEST
                                                    || castleLayout.map[troop.xPos, troop.yPos] == CastlesCommon.CASTLE_PIECE_STATUE) {
                                            troop.aggressiveDefender = true;
                                        } else {
                                            troop.aggressiveDefender = false;
                                        }
                                        break;
                                    }
                                    case CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN:
                                    case CastlesCommon.CASTLE_UNIT_AGGRESSIVEDEFENDER_SWORDSMAN: {
                                        if (castleLayout.map[troop.xPos, troop.yPos] == 0
                                            || (castleLayout.map[troop.xPos, troop.yPos] >= 1
                                                && castleLayout.map[troop.xPos, troop.yPos] <= CastlesCommon.CASTLE_PIECE_KEEP10)
                                                    || castleLayout.map[troop.xPos, troop.yPos] == CastlesCommon.CASTLE_PIECE_PIT
                                                    || castleLayout.map[troop.xPos, troop.yPos] == CastlesCommon.CASTLE_PIECE_CHEST
                                                    || castleLayout.map[troop.xPos, troop.yPos] == CastlesCommon.CASTLE_PIECE_STATUE) {
                                            troop.aggressiveDefender = true;
                                        } else {
                                            troop.aggressiveDefender = false;
                                        }
                                        break;
                                    }
                                    case CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN:
                                    case CastlesCommon.CASTLE_UNIT_AGGRESSIVEDEFENDER_PIKEMAN: {
                                        if (castleLayout.map[troop.xPos, troop.yPos] == 0
                                            || (castleLayout.map[troop.xPos, troop.yPos] >= 1
                                                && castleLayout.map[troop.xPos, troop.yPos] <= CastlesCommon.CASTLE_PIECE_KEEP10)
                                                    || castleLayout.map[troop.xPos, troop.yPos] == CastlesCommon.CASTLE_PIECE_PIT
                                                    || castleLayout.map[troop.xPos, troop.yPos] == CastlesCommon.CASTLE_PIECE_CHEST
                                                    || castleLayout.map[troop.xPos, troop.yPos] == CastlesCommon.CASTLE_PIECE_STATUE) {
                                            troop.aggressiveDefender = true;
                                        } else {
                                            troop.aggressiveDefender = false;
                                        }
                                        break;
                                    }
                                    // A wolf listed as aggressive is always aggressive, whatever
                                    // tile it stands on.
                                    case CastlesCommon.CASTLE_UNIT_DEFENDER_WOLF: {
                                        troop.aggressiveDefender = true;
                                        break;
                                    }
                                }
                            }

                            // The starting facing depends on which wedge of the 118-wide grid the
                            // troop stands in, split by the diagonals y = x and y = 117 - x. With
                            // y above both lines the facing is 4, with y above x only it is 6,
                            // with y above 117 - x only it is 2, and otherwise 0. For example,
                            // (10, 100) gives 6 and (100, 110) gives 4. Points exactly on y = x
                            // fall to the second pair of cases.
                            if (troop.xPos < troop.yPos) {
                                if (117 - troop.xPos < troop.yPos) {
                                    troop.targetFacing = troop.facing = 4;
                                } else {
                                    troop.facing = troop.targetFacing = 6;
                                }
                            } else {
                                if (117 - troop.xPos < troop.yPos) {
                                    troop.facing = troop.targetFacing = 2;
                                } else {
                                    troop.facing = troop.targetFacing = 0;
                                }
                            }

                            // Listed defenders are added before any map defenders. When there is
                            // more than one defender, defenderComparer reorders the whole list
                            // further down.
                            defenderList.Add(troop);

                            if (troop.elementID > nextElementID) {
                                nextElementID = troop.elementID;
                            }
                        }
                    }
                    // After the list pass, nextElementID moves one past the highest ID seen, so it is
                    // the next free ID.
                    nextElementID += 1L;
                }

                {
                    if (compressedCastleMap != null) {
                        // Castle-map buildings come after the listed ones, so they draw IDs from
                        // nextElementID only after the list pass has moved it past every listed
                        // ID.
                        byte[] castleMap = CastlesCommon.decompressCastleData(compressedCastleMap);
                        byte[] castleDamageMap = null;
                        if (compressedCastleDamageMap != null) {
                            castleDamageMap = CastlesCommon.decompressCastleData(compressedCastleDamageMap);
                        }

                        // Each byte is one tile, and index i is tile (i % 118, i / 118). So index
                        // 7000 is tile (38, 59).
                        for (int castleMapLoop = 0; castleMapLoop < castleMap.Length; castleMapLoop++) {
                            if (castleMap[castleMapLoop] > 0) {
                                // The value is already above zero, so this keeps only types above
                                // the keep range. Keep types in the map are skipped because the
                                // single keep already exists.
                                if (castleMap[castleMapLoop] < 1 || castleMap[castleMapLoop] > CastlesCommon.CASTLE_PIECE_KEEP10) {
                                                                    //	creating regular building
                                    BattleBuilding building = new BattleBuilding();
                                    building.completionTime = keep.completionTime;
                                    // IDs are consecutive in map order, starting from the value
                                    // the list pass left behind.
                                    building.elementID = nextElementID++;
                                    building.elementType = castleMap[castleMapLoop];
                                    // Check this giant array for bonus damage data (byte values from 50-100 probably but should not rely on this).
                                    if (castleDamageMap != null) {
                                        // The damage map is read with the same tile index, so it
                                        // must be at least as long as the castle map. Each byte
                                        // becomes a damage value from 0 to 255.
                                        building.damage = castleDamageMap[castleMapLoop];
                                    }
                                    else {
                                        building.damage = 0.0f;
                                    }

                                    // As in the element-list pass, a damaged type-36 building is
                                    // left out here; its ID from nextElementID++ is still used up.
                                    if (building.elementType != CastlesCommon.CASTLE_PIECE_PIT || !(building.damage > 0f)) {
                                        // For a map of at most 118 * 118 bytes, x and y both fall
                                        // between 0 and 117, so the byte casts keep the exact
                                        // tile.
                                        building.xPos = (byte) (castleMapLoop % 118);
                                        building.yPos = (byte) (castleMapLoop / 118);
                                        buildingsList.Add(building);
                                        if (building.elementType == CastlesCommon.CASTLE_PIECE_PIT) {
                                            pitList.Add(building);
                                        }
                                        if (building.elementType == 41) {
                                            turretList.Add(building);
                                        }
                                        else if (building.elementType == 43) {
                                            // Unlike the list pass, every type-43 cell overwrites
                                            // tunnelBuilding, so the last one in map order wins.
                                            tunnelBuilding = building;
                                        }
                                        else if (building.elementType == 42) {
                                            ballistaList.Add(building);
                                        }
                                        else if (building.elementType == CastlesCommon.CASTLE_PIECE_CHEST || building.elementType == CastlesCommon.CASTLE_PIECE_STATUE) {
                                            treasureList.Add(building);
                                        }
                                        else if (building.elementType == 44) {
                                            bombardList.Add(building);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Build layout map with buildings.
                    CastlesCommon.buildCastleLayoutCombat(getElementListCached(true), ref castleLayout);

                    // Defender pieces first.
                    if (compressedDefenderMap != null) {
                        // Map defenders are placed after the first layout build because their
                        // aggression test reads castleLayout.map. Their IDs continue from where
                        // the castle-map pass stopped, and they start undamaged.
                        byte[] defenderTroopMap = CastlesCommon.decompressCastleData(compressedDefenderMap);
                        {
                            for (int faceLoop = 0; faceLoop < defenderTroopMap.Length; faceLoop++) {
                                if (defenderTroopMap[faceLoop] > 0) {
                                    //	creating regular troop
                                    BattleTroop troop = new BattleTroop();
                                    troop.defender = true;
                                    troop.completionTime = keep.completionTime;
                                    troop.elementID = nextElementID++;
                                    troop.damage = 0.0f;
                                    troop.homeX = troop.xPos = (byte) (faceLoop % 118);
                                    troop.homeY = troop.yPos = (byte) (faceLoop / 118);
                                    troop.elementType = defenderTroopMap[faceLoop];

                                    // Codes of 80 and up are read as aggressive variants. The
                                    // peasant, swordsman and pikeman codes are rewritten to types
                                    // 70, 71 and 73 and then get the tile test. Other codes of 80
                                    // or more keep their code and the default flag, and a wolf
                                    // code below 80 sets aggression with no tile test.
                                    if (troop.elementType >= 80) {
                                        switch (troop.elementType) {
                                            case CastlesCommon.CASTLE_UNIT_AGGRESSIVEDEFENDER_PEASANT: {
                                                troop.elementType = 70;
                                                // This is the same tile rule as the list pass,
                                                // written with the literal values 36, 45 and 46. A
                                                // tile value of 0, a keep type, 36, 45 or 46 keeps
                                                // the troop aggressive, and any other value clears
                                                // the flag.
                                                if (castleLayout.map[troop.xPos, troop.yPos] == 0
                                                    || (castleLayout.map[troop.xPos, troop.yPos] >= 1
                                                        && castleLayout.map[troop.xPos, troop.yPos]
                                                            <= CastlesCommon.CASTLE_PIECE_KEEP10)
                                                                || castleLayout.map[troop.xPos, troop.yPos]
                                                                    == 36
                                                                || castleLayout.map[troop.xPos, troop.yPos]
                                                                    == 45
                                                                || castleLayout.map[troop.xPos, troop.yPos]
                                                                    == 46) {
                                                    troop.aggressiveDefender = true;
                                                } else {
                                                    troop.aggressiveDefender = false;
                                                }
                                                break;
                                            }
                                            case CastlesCommon.CASTLE_UNIT_AGGRESSIVEDEFENDER_SWORDSMAN: {
                                                troop.elementType = 71;
                                                if (castleLayout.map[troop.xPos, troop.yPos] == 0
                                                    || (castleLayout.map[troop.xPos, troop.yPos] >= 1
                                                        && castleLayout.map[troop.xPos, troop.yPos]
                                                            <= CastlesCommon.CASTLE_PIECE_KEEP10)
                                                                || castleLayout.map[troop.xPos, troop.yPos]
                                                                    == 36
                                                                || castleLayout.map[troop.xPos, troop.yPos]
                                                                    == 45
                                                                || castleLayout.map[troop.xPos, troop.yPos]
                                                                    == 46) {
                                                    troop.aggressiveDefender = true;
                                                } else {
                                                    troop.aggressiveDefender = false;
                                                }
                                                break;
                                            }
                                            case CastlesCommon.CASTLE_UNIT_AGGRESSIVEDEFENDER_PIKEMAN: {
                                                troop.elementType = 73;
                                                if (castleLayout.map[troop.xPos, troop.yPos] == 0
                                                    || (castleLayout.map[troop.xPos, troop.yPos] >= 1
                                                        && castleLayout.map[troop.xPos, troop.yPos]
                                                            <= CastlesCommon.CASTLE_PIECE_KEEP10)
                                                                || castleLayout.map[troop.xPos, troop.yPos]
                                                                    == 36
                                                                || castleLayout.map[troop.xPos, troop.yPos]
                                                                    == 45
                                                                || castleLayout.map[troop.xPos, troop.yPos]
                                                                    == 46) {
                                                    troop.aggressiveDefender = true;
                                                } else {
                                                    troop.aggressiveDefender = false;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                    else if (troop.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_WOLF) {
                                        troop.aggressiveDefender = true;
                                    }

                                    // Map defenders use the same wedge facing as listed defenders.
                                    // For example, a troop at (60, 5) is in the x ≥ y wedge, and
                                    // 117 - 60 = 57 is not below 5, so it faces 0.
                                    if (troop.xPos < troop.yPos) {
                                        if (117 - troop.xPos < troop.yPos) {
                                            troop.facing = troop.targetFacing = 4;
                                        } else {
                                            troop.facing = troop.targetFacing = 6;
                                        }
                                    } else if (117 - troop.xPos < troop.yPos) {
                                        troop.facing = troop.targetFacing = 2;
                                    } else {
                                        troop.facing = troop.targetFacing = 0;
                                    }

                                    defenderList.Add(troop);
                                }
                            }
                        }
                    }


                    // Attacker second (after defenders so they have a list of captain's bonus pieces to use).
                    if (compressedAttackerMap != null) {
                        // The first 118 * 118 = 13924 bytes of the decompressed attacker map are
                        // tiles. After them comes one 4-byte record (x, y, target x, target y) for
                        // each catapult counted in the tiles, then one 3-byte record (x, y,
                        // seconds) for each captain counted. For example, two catapults and one
                        // arrow-volley captain give three catapult records at bytes 13924 to 13935
                        // and one captain record at bytes 13936 to 13938.
                        byte[] attackerTroopMap = CastlesCommon.decompressCastleData(compressedAttackerMap);
                        // Go through attackerTroopMap, and load into the 'attackerList'.
                        List<tempCaptainDetails> captainTroopList = new List<tempCaptainDetails>();
                        int startByte = (118 * 118);
                        if (attackerTroopMap.Length > startByte) {
                            int numCatapults = 0;
                            int numCaptains = 0;
                            // The counts decide how many records are read. Every tile code that
                            // carries a record must be counted here, or the records after it would
                            // be read from the wrong offsets.
                            for (int i = 0; i < (118 * 118); i++) {
                                if (attackerTroopMap[i] > 0) {
                                    switch (attackerTroopMap[i]) {
                                        case CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT: {
                                            numCatapults += 1;
                                            break;
                                        }
                                        case CastlesCommon.CASTLE_UNIT_CAPTAIN_DELAY:
                                        case CastlesCommon.CASTLE_UNIT_CAPTAIN_RALLYING_CRY:
                                        case CastlesCommon.CASTLE_UNIT_CAPTAIN_BATTLE_CRY:
                                        case CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND6:
                                        case CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND7:
                                        case CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND8: {
                                            numCaptains += 1;
                                            break;
                                        }
                                        // Arrow-volley and catapult-volley captains each own both
                                        // a catapult record and a captain record.
                                        case CastlesCommon.CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY:
                                        case CastlesCommon.CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY: {
                                            numCaptains += 1;
                                            numCatapults += 1;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Each loop stops at the first record that would run past the end of
                            // the array. Records are matched to troops later by tile only, not by
                            // order.
                            for (int numcata = 0; numcata < numCatapults; numcata++) {
                                if (startByte + 4 > attackerTroopMap.Length) {
                                    break;
                                }
                                tempCatapultData cd = new tempCatapultData();
                                cd.xPos = attackerTroopMap[startByte++];
                                cd.yPos = attackerTroopMap[startByte++];
                                cd.xTarg = attackerTroopMap[startByte++];
                                cd.yTarg = attackerTroopMap[startByte++];
                                cataTargData.Add(cd);
                            }
                            // Captain records are read only after all catapult records, continuing
                            // from the same startByte.
                            for (int capCount = 0; capCount < numCaptains; capCount++) {
                                if (startByte + 3 > attackerTroopMap.Length) {
                                    break;
                                }
                                tempCaptainDetails cdc = new tempCaptainDetails();
                                cdc.xPos = attackerTroopMap[startByte++];
                                cdc.yPos = attackerTroopMap[startByte++];
                                cdc.seconds = attackerTroopMap[startByte++];
                                captainTroopList.Add(cdc);
                            }
                        }
                        // Only tile bytes are scanned here. A map shorter than 13924 bytes is read
                        // up to its length, and the record bytes after 13924 are never treated as
                        // tiles.
                        int attackerMapCells = Math.Min(118 * 118, attackerTroopMap.Length);
                        for (int faceLoop = 0; faceLoop < attackerMapCells; faceLoop++) {
                            if (attackerTroopMap[faceLoop] > 0) {
                                //	creating regular troop
                                BattleTroop troop = new BattleTroop();
                                troop.defender = false;
                                troop.completionTime = keep.completionTime;
                                // Attacker IDs continue after the defender-map IDs, so no
                                // counter-assigned ID repeats.
                                troop.elementID = nextElementID++;
                                troop.elementType = attackerTroopMap[faceLoop];
                                troop.damage = 0.0f;
                                troop.xPos = (byte) (faceLoop % 118);
                                troop.yPos = (byte) (faceLoop / 118);

                                // Types 100 to 109 are treated as captains. A captain's timer is
                                // the seconds byte of the first record on its tile times 30, so 4
                                // seconds gives 120 ticks. A captain with no matching record keeps
                                // the default timer.
                                if (troop.elementType >= 100 && troop.elementType <= 109) {
                                    if (soundTracking) {
                                        captainDelaySounds.Enqueue(TickValue);
                                    }
                                    foreach (tempCaptainDetails cdx in captainTroopList) {
                                        if (cdx.xPos == troop.xPos && cdx.yPos == troop.yPos) {
                                            // convert seconds to ticks.
                                            troop.captainsTimerTicks = cdx.seconds * 30;
                                            break;
                                        }
                                    }
                                }

                                // A catapult aims at the target from the first record on its tile.
                                // With no matching record, the target stays (-1, -1) and is passed
                                // to setFacing as it is.
                                if (troop.elementType == CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT) {
                                    troop.otherX = -1;
                                    troop.otherY = -1;
                                    // Find the target for the catapult being created.
                                    foreach (tempCatapultData c in cataTargData) {
                                        if (c.xPos == troop.xPos && c.yPos == troop.yPos) {
                                            troop.otherX = c.xTarg;
                                            troop.otherY = c.yTarg;
                                            break;
                                        }
                                    }
                                    // Initial facing comes from the target direction.
                                    setFacing(troop, troop.otherX, troop.otherY);
                                    // setFacing sets targetFacing, and facing is copied from it so
                                    // the catapult starts already turned, with facingClock at 0.
                                    troop.facing = troop.targetFacing;
                                    troop.facingClock = 0;

                                    // The first shot waits a number of ticks drawn with
                                    // combatRand.Next. The bound is the world's catapult frequency
                                    // times the fire-rate factor for the attacker's catapult
                                    // research level, truncated by the cast. For example, a
                                    // frequency of 100 and a factor of 0.8 give a bound of 80, and
                                    // each catapult gets its own draw.
                                    int maxCountdown = (int) (worldData.Castle_Catapult_Frequency
                                        * ResearchData.catapultFireRate[attackerResearchData.catapult]);
                                    troop.moveTime = combatRand.Next(maxCountdown);
                                }
                                else {
                                    // Other attackers use the same wedges as defenders, but each
                                    // wedge gets the value 4 away from the defenders' value. With
                                    // y above both diagonals the facing is 0, with y above x only
                                    // it is 2, with y above 117 - x only it is 6, and otherwise 4.
                                    if (troop.xPos < troop.yPos) {
                                        if (117 - troop.xPos < troop.yPos) {
                                            troop.facing = troop.targetFacing = 0;
                                        } else {
                                            troop.facing = troop.targetFacing = 2;
                                        }
                                    } else {
                                        if (117 - troop.xPos < troop.yPos) {
                                            troop.targetFacing = troop.facing = 6;
                                        } else {
                                            troop.targetFacing = troop.facing = 4;
                                        }
                                    }
                                }

                                attackerList.Add(troop);
                            }
                        }
                    }
                }

                // With one defender or none, neither the bandit-camp flag nor the sort is applied.
                // In a bandit camp, every non-archer defender gets aggressiveDefending set; this
                // is a separate field from the tile-tested aggressiveDefender.
                if (defenderList.Count > 1) {
                    if (banditCamp) {
                        foreach (BattleTroop d in defenderList) {
                            if (d.elementType != CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER) {
                                d.aggressiveDefending = true;
                            }
                        }
                    }
                    defenderList.Sort(defenderComparer);
                }

                // Random walk...
                if (attackerList.Count > 1) {
                    // Peasants draw their walk animation offset from Next(16), swordsmen and every
                    // captain type get 0, and any other attacker draws from Next(3). A lone
                    // attacker keeps its default offset. These draws happen before combatRand is
                    // reseeded below.
                    foreach (BattleTroop a in attackerList) {
                        switch (a.elementType) {
                            case CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT: {
                                a.walkAnimOffset = combatRand.Next(16);
                                break;
                            }
                            case CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN: {
                                a.walkAnimOffset = 0;
                                break;
                            }
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_DELAY:
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_RALLYING_CRY:
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY:
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY:
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_BATTLE_CRY:
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND6:
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND7:
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND8: {
                                a.walkAnimOffset = 0;
                                break;
                            }
                            default: {
                                a.walkAnimOffset = combatRand.Next(3);
                                break;
                            }
                        }
                    }
                }

                //	initializing turret clocks
                for (int j = 0; j < 4; j++) {
                    // Each of the four turret slots is looked up for keep design keepType - 1,
                    // which the clamp keeps between 0 and CASTLE_PIECE_KEEP10 - 1. A turret that
                    // is present starts its clock at the arrow frequency.
                    int height = getRealTurretHeight(j, keepType - 1);
                    if (height <= 0) {
                        turretClocks[j] = -1; //	-1 means they don't exist on this keep design
                    }
                    else {
                        turretClocks[j] = getTurretArrowFrequency();
                    }
                }

                if (tunnelBuilding != null) {
                    // Tunnel length is 5 per level of the original defenderResearch tunnel value,
                    // counting at least one level, and the expert tunnelling card doubles it. So
                    // level 0 gives 5, level 3 gives 15, and level 3 with the card gives 30. The
                    // tunnel building is then hidden.
                    tunnelLeft = 5 * Math.Max(defenderResearch.tunnel, 1);
                    if (CARDTYPE_EXPERT_TUNNELLING) {
                        tunnelLeft *= 2;
                    }
                    tunnelMode = 1;
                    tunnelCount = 30;
                    tunnelBuilding.visible = false;
                }

                //	Sorting Ballistas and Bombards, firing order is BOTTOM UP LTR STC
                combatRand.Seed(defenderList.Count * attackerList.Count);
                // One value is drawn and thrown away before the clock draws.
                combatRand.Next(100);
                if (ballistaList.Count > 0) {
                    // First randomise them so start frame varies.
                    ballistaList.Sort(buildingComparer);
                    foreach (BattleBuilding x in ballistaList) {
                        x.turretClock = combatRand.Next(100);
                    }
                }
                if (bombardList.Count > 0) {
                    bombardList.Sort(buildingComparer);
                    foreach (BattleBuilding x in bombardList) {
                        // Bombard clocks add 135 to a Next(135) draw, while ballista and turret
                        // clocks use the bare draw with bounds 100 and 20. Each list is first
                        // sorted with buildingComparer, so which building gets which draw depends
                        // on that order.
                        x.turretClock = combatRand.Next(135) + 135;
                    }
                }
                if (turretList.Count > 0) {
                    turretList.Sort(buildingComparer);
                    foreach (BattleBuilding x in turretList) {
                        x.turretClock = combatRand.Next(20) ;
                    }
                }

                // The battle status flags are reset only after all pieces are built, just before
                // the second layout build.
                battlePaused = false;
                battleEnded = false;
                battleAttackerVictory = false;
                battleTreasureCastlePieceHit = -1;

                // The layout is rebuilt now that map defenders and attackers exist; the first
                // build ran before they were added.
                CastlesCommon.buildCastleLayoutCombat(getElementListCached(true), ref castleLayout);

                // Captains list for looping thru to capture attackers (when they're an obstacle).
                foreach(BattleTroop x in attackerList) {
                    if (x.elementType >= 100 && x.elementType <= 109) {
                        // The anim frames start at offset of 100.
                        if (x.elementType != CastlesCommon.CASTLE_UNIT_CAPTAIN_DELAY) {
                            // Every captain except the delay type is added to captainsList.
                            captainsList.Add(x);
                        }
                        switch (x.elementType) {
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_DELAY: {
                                if (soundTracking) {
                                    captainDelaySounds.Enqueue(TickValue);
                                }
                                // A delay captain holds back every non-catapult attacker, itself
                                // included, whose squared distance from it is under 25, by setting
                                // moveTimeDelay to its timer. A troop at (53, 53) near a captain
                                // at (50, 50) has 9 + 9 = 18 and is delayed; one at (55, 50) has
                                // 25 and is not. Where delay captains overlap, the later one in
                                // attackerList sets the value.
                                foreach (BattleTroop y in attackerList) {
                                    if (y.elementType != CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT) { // Not catapult.
                                        int rSquared = 5 * 5;
                                        if ((y.xPos - x.xPos) * (y.xPos - x.xPos)
                                            + (y.yPos - x.yPos) * (y.yPos - x.yPos)
                                            < rSquared) {
                                            y.moveTimeDelay = x.captainsTimerTicks;
                                        }
                                    }
                                }
                                break;
                            }
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY: {
                                // Volley captains delay only themselves: their own timer plus 150
                                // ticks for a catapult volley, or plus 90 for an arrow volley. So
                                // a 4-second timer (120 ticks) gives 270 or 210.
                                x.moveTimeDelay = x.captainsTimerTicks + 150;
                                break;
                            }
                            case CastlesCommon.CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY: {
                                x.moveTimeDelay = x.captainsTimerTicks + 90;
                                break;
                            }
                        }
                    }
                }

                //	loading pillage values
                reportClock = 10 * worldData.ScoutReportClockBase ;
                // The scout report countdown starts at ten times the world's ScoutReportClockBase,
                // and that start value is kept as its maximum.
                reportClockMax = reportClock;

                // Only the first positive value among pillageInfo, ransackCount and raidCount is
                // used, in that order. For pillage, the clock is the percentage times
                // PillageClockBase, scaled by the vault research factor when the defender has
                // vault levels and truncated to an int. For example, 20 times a base of 30 gives
                // 600, and a factor of 1.5 makes it 900.
                if (pillageInfo > 0) {
                    pillageBattle = true;
                    pillagePercent = pillageInfo;
                    pillageClock = pillagePercent * worldData.PillageClockBase;
                    if (defenderResearchData.vaults > 0) {
                        double mult = ResearchData.vaultResearch[defenderResearchData.vaults];
                        pillageClock = (int) (pillageClock * mult);
                    }                        
                    pillageClockMax = pillageClock;
                    pillageBattleMode = 0;
                }
                else if (ransackCount > 0) {
                    pillageBattle = true;
                    pillagePercent = ransackCount;
                    pillageClock = pillagePercent * worldData.RansackClockBase;
                    pillageClockMax = pillageClock;
                    pillageBattleMode = 0;
                    ransackMode = true;
                }
                else if (raidCount > 0) {
                    pillageBattle = true;
                    pillagePercent = raidCount;
                    pillageClock = pillagePercent * worldData.RaidClockBase;
                    pillageClockMax = pillageClock;
                    pillageBattleMode = 0;
                    raidMode = true;
                }
                else {
                    // With no pillage, ransack or raid, pillageClockMax is -1, while pillageClock
                    // and pillageBattleMode keep whatever values they held before.
                    pillageBattle = false;
                    pillagePercent = 0;
                    pillageClockMax = -1;
                }

                stopAllFighting = false;

                // Sally-forth IDs start 10000 past the next free ID from this method, which keeps
                // them clear of every counter-assigned ID above. The start is also kept in
                // baseSallyForthElemID.
                sallyForthElemID = nextElementID + 10000L;
                baseSallyForthElemID = sallyForthElemID;

                // These setup calls run after all pieces exist and after the second layout build.
                // buildObstacleMap must finish before the wall check below reads
                // obstacleMap_Defender.
                initSallyForth();
                initSurpriseAttack();
                initLastStand();

                // The route-map flag is true only when landType is 9 and ignoreForestSetup is
                // false.
                initRouteMaps(landType == 9 && !ignoreForestSetup);
                buildObstacleMap();

                {
                    // Attackers to remove are gathered first and removed in a second loop, because
                    // removing from attackerList while a foreach walks it would throw.
                    List<BattleTroop> removeOffMap = new List<BattleTroop>();
                    // Remove the attackers that stand on the wall.
                    foreach (BattleTroop aOff in attackerList) {
                        // An attacker on a tile whose defender obstacle value is 1 is removed from
                        // attackerList, captainsList and its layout tile. The attacker route map
                        // is rebuilt once all such attackers are gone.
                        if (obstacleMap_Defender[aOff.xPos][aOff.yPos] == 1) {
                            removeOffMap.Add(aOff);
                        }
                    }
                    foreach (BattleTroop rm in removeOffMap) {
            			attackerListRemove(rm);
                        captainsList.Remove(rm); // Doesn't matter if it fails to remove.
                        castleLayout.removeTroop(rm.xPos, rm.yPos, rm.elementID);
                    }
                    // Rebuild attacker route map.
                    buildAttackerRouteMap(true);
                    newElementsCreated = false;

                    // The layout returned already reflects those removals.
                    return castleLayout;
                }
            }

            /// <summary>
            /// The three setAs methods only set a flag. startBattle reads banditCamp and resets
            /// none of the three flags, so they persist across battles on the same instance.
            /// </summary>
            public void setAsWolfCamp() {
                wolfCamp = true;
            }
            public void setAsBanditCamp() {
                banditCamp = true;
            }
            public void setAsAICastle() {
                aiCastle = true;
            }
            /// <summary>
            /// endBattle only drops the worldData reference; startBattle assigns it again at its
            /// start.
            /// </summary>
            public void endBattle() {
                worldData = null;
            }
            /// <summary>
            /// hasBattleFinished and hasAttackerWon return flags that startBattle sets to false.
            /// </summary>
            public bool hasBattleFinished() {
                return battleEnded;
            }
            public bool hasAttackerWon() {
                return battleAttackerVictory;
            }
            /// <summary>
            /// Refills the shared combinedElementList with buildings, defenders and attackers, in
            /// that order, and returns a new array. Later calls therefore do not change an array
            /// already handed out.
            /// </summary>
            public CastleElement[] getElementArray() {
                combinedElementList.Clear();
                foreach (BattleBuilding e in buildingsList) {
                    combinedElementList.Add(e);
                }
                foreach (BattleTroop e in defenderList) {
                    combinedElementList.Add(e);
                }
                foreach (BattleTroop e in attackerList) {
                    combinedElementList.Add(e);
                }
                return combinedElementList.ToArray();
            }
            /// <summary>
            /// Does the same merge as getElementArray but returns combinedElementList itself. The
            /// next call to either method clears and refills that same list, and its Count is also
            /// what getElementListCached compares against.
            /// </summary>
            public List<CastleElement> getElementList() {
                combinedElementList.Clear();
                foreach (BattleBuilding e in buildingsList) {
                    combinedElementList.Add(e);
                }
                foreach (BattleTroop e in defenderList) {
                    combinedElementList.Add(e);
                }
                foreach (BattleTroop e in attackerList) {
                    combinedElementList.Add(e);
                }
                return combinedElementList;
            }
            public List<CastleElement> getElementListCached(bool force) {
                // Without force, the cache is rebuilt only when combinedElementList's count
                // differs from the current total of the three lists. Otherwise the earlier
                // contents of combinedElementListCached are returned unchanged. startBattle always
                // passes true.
                if (!force && combinedElementList.Count !=
                    (buildingsList.Count + defenderList.Count + attackerList.Count)) {
                    force = true;
                }
                if (force) {
                    combinedElementListCached.Clear();
                    foreach (BattleBuilding e in buildingsList) {
                        combinedElementListCached.Add(e);
                    }
                    foreach (BattleTroop e in defenderList) {
                        combinedElementListCached.Add(e);
                    }
                    foreach (BattleTroop e in attackerList) {
                        combinedElementListCached.Add(e);
                    }
                }
                return combinedElementListCached;
            }
            /// <summary>
            /// Takes every ID held in castleElementsDestroyedNOT out of castleElementsDestroyed.
            /// elementsDestroyed returns the list as it stands, so this must run first for those
            /// IDs to be excluded.
            /// </summary>
            public void filterDestroyedElements() {
                foreach (long i in castleElementsDestroyedNOT) {
                    castleElementsDestroyed.Remove(i);
                }
            }
            /// <summary>
            /// Returns the destroyed IDs as a new array.
            /// </summary>
            public long[] elementsDestroyed() {
                return castleElementsDestroyed.ToArray();
            }
            /// <summary>
            /// startBattle resets this counter to zero.
            /// </summary>
            public int numOfCastleInfrastructureTilesDestroyed() {
                return numCastleInfrastructureDestroyed;
            }
            /// <summary>
            /// These three map readers index the jagged arrays as [x][y] with no range check, so
            /// coordinates outside the map throw.
            /// </summary>
            public int getAttackerRouteMap(int x, int y) {
                return attackerRouteMap[x][y];
            }
            public bool getPillageLeaveTargetMap(int x, int y) {
                return pillageLeaveTargetMap[x][y];
            }
		    public int getObstacleMap(int x, int y) {
                return obstacleMap_Defender[x][y];
            }
            /// <summary>
            /// Copies the four reinforcement kill counters out and returns true only when their sum
            /// is above zero. The counters start at zero in startBattle.
            /// </summary>
            public bool getKilledReinforcements(ref int killedPeasants, ref int killedArchers, 
                ref int killedPikemen, ref int killedSwordsmen) {
                killedPeasants = numReinforcementPeasantsKilled;
                killedArchers = numReinforcementArchersKilled;
                killedPikemen = numReinforcementPikemenKilled;
                killedSwordsmen = numReinforcementSwordsmenKilled;
                if (killedPikemen + killedArchers + killedPeasants + killedSwordsmen <= 0) {
                    return false;
                }
                return true;
            }
            /// <summary>
            /// Copies the three running totals out through the ref parameters.
            /// </summary>
            public void getAchievementStats(ref int numBallistaFired, ref int numOilPoured, ref int numTrapsOpened ) {
                numBallistaFired = totalBallistaBoltsFired;
                numOilPoured = totalOilPoured;
                numTrapsOpened = totalTrapsOpened;
            }
            /// <summary>
            /// Builds a new list of on-map attackers followed by those in attackersOffMapList.
            /// Adding to or removing from it leaves the battle's lists alone, though the troop
            /// objects are shared.
            /// </summary>
            public List<CastleElement> getAttackerList() {
                List<CastleElement> offMap = new List<CastleElement>();
                foreach (BattleTroop a in attackerList) {
                    offMap.Add(a);
                }
                foreach (BattleTroop o in attackersOffMapList) {
                    offMap.Add(o);
                }
                return offMap;
            }
            /// <summary>
            /// Builds a new list of every building, the keep included, whose damage is above zero.
            /// </summary>
            public List<CastleElement> getDamagedBuildingList() {
                List<CastleElement> offMap = new List<CastleElement>();
                foreach (BattleBuilding b in buildingsList) {
                    if (b.damage > 0) {
                        offMap.Add(b);
                    }
                }
                return offMap;
            }
            // now some handling to pass projectiles to scene for drawing.
            public List<BattleArrow> getArrows() {
                // Both projectile getters return the live lists, not copies, so anything the
                // caller changes in them changes the battle's own arrowList and rocksList.
                return arrowList;
            }
            public List<RockMissile> getRocks() {
                return rocksList;
            }
        }

    }
