//sub class to aggregate the a group of troops and their battle map.
//This will allow multiple battles to occur simulataneously as long as each battle has a unique
//CastleCombat object

namespace CommonTypes
{
    public partial class CastleCombat
    {
        /// <summary>
        /// Builds a fresh set of troop counts on every call by scanning the on-map attackers, the
        /// off-map attackers and the defenders; any element type not matched by a case adds nothing
        /// to any count.
        /// </summary>
        public BattleTroopNumbers getBattleTroopNumbers()
        {
            BattleTroopNumbers b = new BattleTroopNumbers();

            // Each captain variant, whatever its specialty, adds to the single captain total
            // rather than to its own count.
            foreach (BattleTroop t in attackerList)
           {
               switch (t.elementType)
               {
                   case Globals.Globals.ATTACKER_PEASANT_BYTE:
                       b.numAttackingPeasants++;
                       break;
                   case Globals.Globals.ATTACKER_ARCHER_BYTE:
                       b.numAttackingArchers++;
                       break;
                   case Globals.Globals.ATTACKER_PIKEMAN_BYTE:
                       b.numAttackingPikemen++;
                       break;
                   case Globals.Globals.ATTACKER_SWORDSMAN_BYTE:
                       b.numAttackingSwordsmen++;
                       break;
                   case Globals.Globals.ATTACKER_CATAPULT_BYTE:
                       b.numAttackingCatapults++;
                       break;
                   case Globals.Globals.ATTACKER_CAPTAIN_ARCHER_BYTE:
                   case Globals.Globals.ATTACKER_CAPTAIN_PIKEMAN_BYTE:
                   case Globals.Globals.ATTACKER_CAPTAIN_SWORDSMAN_BYTE:
                   case Globals.Globals.ATTACKER_CAPTAIN_TUNNELLOR_BYTE:
                   case Globals.Globals.ATTACKER_CAPTAIN_MINERS_BYTE:
                   case Globals.Globals.ATTACKER_CAPTAIN_TRESUARYPILLAGE_BYTE:
                   case Globals.Globals.ATTACKER_CAPTAIN_BUILDINGPILLAGE_BYTE:
                   case Globals.Globals.ATTACKER_CAPTAIN_FOOD_TRUCK_BYTE:
                       b.numAttackingCaptains++;
                       break;
               }
            }
            // Off-map attackers are counted with exactly the same rules as on-map attackers, so
            // the attacking totals cover both lists together.
            foreach (BattleTroop t in attackersOffMapList)
            {
                switch (t.elementType)
                {
                    case Globals.Globals.ATTACKER_PEASANT_BYTE:
                        b.numAttackingPeasants++;
                        break;
                    case Globals.Globals.ATTACKER_ARCHER_BYTE:
                        b.numAttackingArchers++;
                        break;
                    case Globals.Globals.ATTACKER_PIKEMAN_BYTE:
                        b.numAttackingPikemen++;
                        break;
                    case Globals.Globals.ATTACKER_SWORDSMAN_BYTE:
                        b.numAttackingSwordsmen++;
                        break;
                    case Globals.Globals.ATTACKER_CATAPULT_BYTE:
                        b.numAttackingCatapults++;
                        break;
                    case Globals.Globals.ATTACKER_CAPTAIN_ARCHER_BYTE:
                    case Globals.Globals.ATTACKER_CAPTAIN_PIKEMAN_BYTE:
                    case Globals.Globals.ATTACKER_CAPTAIN_SWORDSMAN_BYTE:
                    case Globals.Globals.ATTACKER_CAPTAIN_TUNNELLOR_BYTE:
                    case Globals.Globals.ATTACKER_CAPTAIN_MINERS_BYTE:
                    case Globals.Globals.ATTACKER_CAPTAIN_TRESUARYPILLAGE_BYTE:
                    case Globals.Globals.ATTACKER_CAPTAIN_BUILDINGPILLAGE_BYTE:
                    case Globals.Globals.ATTACKER_CAPTAIN_FOOD_TRUCK_BYTE:
                        b.numAttackingCaptains++;
                        break;
                }
            }
            foreach (BattleTroop t in defenderList)
            {
                // Defenders flagged as tunnellors are skipped before their type is checked, so
                // they never reach any count.
                if (t.tunnellor == false) //ignore in this count
                    switch (t.elementType)
                    {
                        // Gatemen, black gatemen and DEFENDER_ARCHER_CAPTAIN_BYTE are matched only
                        // so they are left out of every count. DEFENDER_CAPTAIN_ARCHER_BYTE is a
                        // separate constant and does count as a captain.
                        case Globals.Globals.DEFENDER_GATEMAN_BYTE:
                        case Globals.Globals.DEFENDER_ARCHER_CAPTAIN_BYTE:
                        case Globals.Globals.BLACK_DEFENDER_GATEMAN_BYTE:

                            break;
                        case Globals.Globals.DEFENDER_PEASANT_BYTE:
                            b.numDefendingPeasants++;
                            break;
                        case Globals.Globals.DEFENDER_ARCHER_BYTE:
                            b.numDefendingArchers++;
                            break;
                        case Globals.Globals.DEFENDER_PIKEMAN_BYTE:
                            b.numDefendingPikemen++;
                            break;
                        case Globals.Globals.DEFENDER_SWORDSMAN_BYTE:
                        // The literal 77 is counted as a defending swordsman, alongside
                        // DEFENDER_SWORDSMAN_BYTE.
                        case 77:
                            b.numDefendingSwordsmen++;
                            break;
                        case Globals.Globals.DEFENDER_CAPTAIN_ARCHER_BYTE:
                            b.numDefendingCaptains++;
                            break;

                    }

            }
            return b;
        }

        /// <summary>
        /// Counts the attackers with pillageCarry set across both attacker lists and caps the
        /// result at pillagePercent. For example, 7 carriers with pillagePercent 5 returns 5, while
        /// 3 carriers returns 3. The result is a count of troops, not a ratio.
        /// </summary>
        public int pillagePercentSuccessfullyTaken()
        {
            //note: this function has to iterate through the list of attackers so do it once at the end
            int count = 0;
            foreach (BattleTroop t in attackerList)
                if (t.pillageCarry)
                    count++;
            foreach (BattleTroop t in attackersOffMapList)
                if (t.pillageCarry)
                    count++;
            // The cap applies only from above; with no carriers the result is 0.
            if (count > pillagePercent)
                count = pillagePercent;
            return count;
        }
        /// <summary>
        /// Read-only view of battlePaused. The flag changes only through pause().
        /// </summary>
        public bool Paused
        {
            get
            {
                return battlePaused;
            }

        }
        
        //return true if the battle has changed in some way
        public bool tick()
        {
            // Advances the battle by one step unless it is paused. A paused battle changes nothing
            // and returns false.
            bool change = false;
            if (battlePaused == false)
            {
                // TickValue is incremented before updateFire and moveTroops run, so both see the
                // new tick number.
                TickValue++;
                updateFire();
                // Only the result of moveTroops decides the return value; anything updateFire
                // changes does not set change on its own.
                change = moveTroops();
                // This counter rises on every unpaused tick, whether or not any troop moved.
                pillageTimeSinceLastMove++;
            }
            return change;
        }

        public void pause(bool paused)
        {
            // Setting true stops tick from advancing TickValue, fire, movement and the pillage
            // counter until this is called again with false.
            battlePaused = paused;
        }

        /// <summary>
        /// Returns the same flag as the Paused property.
        /// </summary>
        public bool isBattlePaused()
        {
            return battlePaused;
        }
      
    }
}
