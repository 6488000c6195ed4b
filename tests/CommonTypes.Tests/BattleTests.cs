/*
 * Runs CastleCombat end to end on small hand-built maps and checks the results through its public
 * counters and lists. BattleSetup builds row-major Grid by Grid byte maps, compresses them with
 * CastlesCommon.compressCastleData and hands them to startBattle with a fixed World; Run then
 * ticks until the battle ends or a tick cap is reached. Each battle test places pieces and troops,
 * runs the battle, and asserts on the win state, troop numbers, achievement stats or sound
 * counters, with several expected values read straight off World's settings. BattleSoundTests
 * skips startBattle and drives the sound queues directly through TickValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonTypes;
using Xunit;

namespace CommonTypes.Tests
{
    // Builds small castles and armies as the game hands them to CastleCombat.
    static class BattleSetup
    {
        public const int Grid = CastlesCommon.GRIDSIZE;

        /// <summary>
        /// Fills only the battle fields, so everything else stays zero or empty. Several values are
        /// read back by the tests: BuildingDamage 300 and SplashDamage 100 bound the catapult
        /// checks, Pit_Damage 50 is the exact pit damage, and PillageClockBase 20 with pillage 3
        /// gives PillageClockMax 60.
        /// </summary>
        public static WorldData World() => new WorldData
        {
            Castle_ArcherArrow_ArrowSpeed = 8,
            Castle_ArcherArrow_DamageAgainstTower = 10,
            Castle_ArcherArrow_DamageAgainstWall = 15,
            Castle_ArcherArrow_DamageDefault = 5,
            Castle_Catapult_Frequency = 200,
            Castle_Catapult_UnitDamage = 100,
            Castle_Catapult_BuildingDamage = 300,
            Castle_Catapult_BuildingSplashDamage = 100,
            Castle_Pikeman_BlockRechargeTime = 100,
            Castle_Pit_Damage = 50,
            castleHPS_Pit = 100,
            ScoutReportClockBase = 10,
            PillageClockBase = 20,
            RansackClockBase = 20,
            RaidClockBase = 20,
        };

        public static byte[] Empty() => new byte[Grid * Grid];

        /// <summary>
        /// Uses the row-major index y * Grid + x with no bounds check: an x past the grid edge
        /// lands on the next row, and an index past the array throws IndexOutOfRangeException.
        /// </summary>
        public static void Set(byte[] map, int x, int y, int type) => map[y * Grid + x] = (byte)type;

        // A square of stone wall at the given distance round the keep.
        public static byte[] WallRing(int radius, int type = CastlesCommon.CASTLE_PIECE_STONE_WALL)
        {
            // The ring is centred on (59, 59). For radius 8 each side runs from 51 to 67, so the
            // bottom side is row 67 and its middle tile is (59, 67); each corner tile is written
            // twice with the same value.
            byte[] map = Empty();
            for (int i = -radius; i <= radius; i++)
            {
                Set(map, 59 + i, 59 - radius, type);
                Set(map, 59 + i, 59 + radius, type);
                Set(map, 59 - radius, 59 + i, type);
                Set(map, 59 + radius, 59 + i, type);
            }
            return map;
        }

        // count troops of a type in a row starting at (x, y).
        public static byte[] Row(byte[] map, int type, int x, int y, int count)
        {
            // Writes into the given map and returns that same array, so a call can be chained on
            // Empty().
            for (int i = 0; i < count; i++)
                Set(map, x + i, y, type);
            return map;
        }

        public static CastleCombat Start(byte[] castle, byte[] defenders, byte[] attackers, WorldData world = null, int pillage = 0,
            CastleResearchData defenderResearch = null)
        {
            var combat = new CastleCombat();
            // Set before startBattle so the sfx counters that the tests read are gathered from the
            // first tick.
            combat.soundTracking = true;
            // A null defender map is passed through as null rather than compressed, and the
            // attacker side always gets a fresh CastleResearchData.
            combat.startBattle(world ?? World(), CastlesCommon.compressCastleData(castle), null,
                defenders == null ? null : CastlesCommon.compressCastleData(defenders),
                CastlesCommon.compressCastleData(attackers), 0, 0, 0, 0, 1, null, new DateTime(2026, 1, 1),
                defenderResearch ?? new CastleResearchData(), new CastleResearchData(), pillage, 0, 0, 0, false);
            return combat;
        }

        public static int Run(CastleCombat combat, int maxTicks = 20000)
        {
            int ticks = 0;
            // Stops at maxTicks even if the battle has not ended, so a return value of maxTicks
            // can mean the cap was hit.
            while (!combat.hasBattleFinished() && ticks < maxTicks)
            {
                combat.tick();
                ticks++;
            }
            return ticks;
        }
    }

    public class BattleTests
    {
        static byte[] Attackers(int type, int x, int y, int count) => BattleSetup.Row(BattleSetup.Empty(), type, x, y, count);

        [Fact]
        public void StrongAttackBreaksAWeakCastle()
        {
            // A wood wall ring at radius 8 holds two peasants at (57, 65) and (58, 65), inside the
            // ring, against twenty swordsmen on row 100 from x 50 to 69.
            byte[] castle = BattleSetup.WallRing(8, CastlesCommon.CASTLE_PIECE_WOOD_WALL);
            byte[] defenders = BattleSetup.Row(BattleSetup.Empty(), CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT, 57, 65, 2);
            CastleCombat combat = BattleSetup.Start(castle, defenders, Attackers(CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN, 50, 100, 20));

            // The upper bound of 19999 shows the battle ended before Run's 20000-tick cap.
            Assert.InRange(BattleSetup.Run(combat), 1, 19999);
            Assert.True(combat.hasAttackerWon());
            Assert.True(combat.AttackersReachedCentre);
            Assert.True(combat.numOfCastleInfrastructureTilesDestroyed() > 0);
            Assert.NotEmpty(combat.elementsDestroyed());
            BattleTroopNumbers numbers = combat.getBattleTroopNumbers();
            // Some swordsmen may fall but at least one survives, and the surviving count must
            // match the length of the attacker list.
            Assert.InRange(numbers.numAttackingSwordsmen, 1, 20);
            Assert.Equal(numbers.numAttackingSwordsmen, combat.getAttackerList().Count);
        }

        [Fact]
        public void ASecondBattleOnTheSameObjectKeepsNoBuildingsOfTheFirst()
        {
            byte[] castle = BattleSetup.Empty();
            // A single ballista tower at (59, 70), between the keep and attackers coming up from
            // row 100.
            BattleSetup.Set(castle, 59, 70, CastlesCommon.CASTLE_PIECE_BALLISTA_TOWER);
            // One CastleCombat is reused for both battles, so the second startBattle must not keep
            // the first map's ballista.
            var combat = new CastleCombat();
            void Battle(byte[] map)
            {
                combat.startBattle(BattleSetup.World(), CastlesCommon.compressCastleData(map), null, null,
                    CastlesCommon.compressCastleData(Attackers(CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN, 55, 100, 6)), 0, 0, 0, 0, 1, null,
                    new DateTime(2026, 1, 1), new CastleResearchData(), new CastleResearchData(), 0, 0, 0, 0, false);
                BattleSetup.Run(combat);
            }
            int Bolts()
            {
                int ballista = 0, oil = 0, traps = 0;
                combat.getAchievementStats(ref ballista, ref oil, ref traps);
                return ballista;
            }
            Battle(castle);
            int firstBattleBolts = Bolts();
            Assert.True(firstBattleBolts > 0);
            // The second map is empty, so any extra bolt could only come from a building left over
            // from the first battle.
            Battle(BattleSetup.Empty());
            // The equality also shows that the ballista stat still holds the first battle's count
            // after the second startBattle.
            Assert.Equal(firstBattleBolts, Bolts());
        }

        [Fact]
        public void WeakAttackFailsAgainstAStrongCastle()
        {
            byte[] castle = BattleSetup.WallRing(8);
            byte[] defenders = BattleSetup.Empty();
            // With i running -8, -6, ..., 8, this places nine archers on x 51 to 67 of row 67, the
            // ring's bottom side.
            for (int i = -8; i <= 8; i += 2)
                BattleSetup.Set(defenders, 59 + i, 67, CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER);
            // Eight swordsmen on x 55 to 62 of row 63, inside the ring.
            BattleSetup.Row(defenders, CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN, 55, 63, 8);
            CastleCombat combat = BattleSetup.Start(castle, defenders, Attackers(CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT, 55, 100, 5));

            BattleSetup.Run(combat);
            Assert.True(combat.hasBattleFinished());
            Assert.False(combat.hasAttackerWon());
            BattleTroopNumbers numbers = combat.getBattleTroopNumbers();
            // All five peasants die while every defender lives: no attackers are left against 9
            // archers and 8 swordsmen.
            Assert.Equal((0, 9, 8), (numbers.numAttackingPeasants, numbers.numDefendingArchers, numbers.numDefendingSwordsmen));
            // Five deaths, one for each peasant, because no defender dies.
            Assert.Equal(5, combat.sfxGetNumTroopDeaths());
            Assert.True(combat.sfxGetNumArrows() >= 5);
        }

        [Fact]
        public void AttackersRouteThroughAGapRatherThanBreakTheWall()
        {
            byte[] castle = BattleSetup.WallRing(8);
            // Opens the middle tile of the ring's bottom side, (59, 67).
            BattleSetup.Set(castle, 59, 67, CastlesCommon.CASTLE_PIECE_BLANK);
            // Three swordsmen at x 58 to 60 on row 100, straight below the gap, with no defenders.
            CastleCombat combat = BattleSetup.Start(castle, null, Attackers(CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN, 58, 100, 3));

            BattleSetup.Run(combat);
            Assert.True(combat.hasAttackerWon());
            // No wall tile is destroyed, which means the attackers walked through the gap.
            Assert.Equal(0, combat.numOfCastleInfrastructureTilesDestroyed());
            // The route map reads lower just outside the gap at (59, 68) than outside solid wall
            // at (52, 68).
            Assert.True(combat.getAttackerRouteMap(59, 68) < combat.getAttackerRouteMap(52, 68));
            // The wall tile next to the gap still reads 1 in the obstacle map.
            Assert.Equal(1, combat.getObstacleMap(58, 67));
        }

        [Fact]
        public void AttackersAdvanceAndKillDefendersInTheirWay()
        {
            // A single defending peasant at (59, 80), in the attackers' path from row 100 to the
            // centre.
            byte[] defenders = BattleSetup.Row(BattleSetup.Empty(), CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT, 59, 80, 1);
            CastleCombat combat = BattleSetup.Start(BattleSetup.Empty(), defenders, Attackers(CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN, 58, 100, 3));
            for (int i = 0; i < 100; i++)
                combat.tick();
            // After 100 ticks every attacker has left row 100, moving toward the centre by
            // lowering y.
            Assert.All(combat.getAttackerList(), a => Assert.True(a.yPos < 100));

            BattleSetup.Run(combat);
            Assert.True(combat.hasAttackerWon());
            Assert.Equal(0, combat.getBattleTroopNumbers().numDefendingPeasants);
            Assert.Single(combat.elementsDestroyed());
            Assert.True(combat.sfxGetNumMeleeMetal() > 0);
        }

        [Fact]
        public void CatapultRocksLandAndDamageBuildings()
        {
            byte[] castle = BattleSetup.WallRing(8);
            byte[] attackers = BattleSetup.Empty();
            // The catapult sits at (59, 95), 28 rows below the wall tile (59, 67) it targets.
            BattleSetup.Set(attackers, 59, 95, CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT);
            BattleSetup.Set(attackers, 0, 0, CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT);
            // Trailer: the catapult's tile and its target tile on the wall.
            attackers = attackers.Concat(new byte[] { 59, 95, 59, 67 }).ToArray();
            var landed = new List<RockMissile>();
            // The constructor callback receives each rock as it lands, and landed collects them.
            var combat = new CastleCombat(landed.Add);
            combat.startBattle(BattleSetup.World(), CastlesCommon.compressCastleData(castle), null, null,
                CastlesCommon.compressCastleData(attackers), 0, 0, 0, 0, 1, null, new DateTime(2026, 1, 1),
                new CastleResearchData(), new CastleResearchData(), 0, 0, 0, 0, false);
            // Stops at the first landing or after 400 ticks, which is twice the
            // Castle_Catapult_Frequency of 200.
            for (int i = 0; i < 400 && landed.Count == 0; i++)
                combat.tick();

            // The loop exits on the tick a rock lands, so this checks that exactly one rock landed
            // by then.
            RockMissile rock = Assert.Single(landed);
            Assert.Equal((59, 67), (rock.targX, rock.targY));
            // The target tile takes at least the BuildingDamage of 300, and the neighbouring wall
            // tile (60, 67) takes at least the splash damage of 100.
            Assert.Contains(combat.getDamagedBuildingList(), b => b.xPos == 59 && b.yPos == 67 && b.damage >= 300);
            Assert.Contains(combat.getDamagedBuildingList(), b => b.xPos == 60 && b.yPos == 67 && b.damage >= 100);
        }

        [Fact]
        public void PitsHurtTheTroopsThatStepOnThem()
        {
            byte[] castle = BattleSetup.Empty();
            // The pit is at (59, 80), right on the lone swordsman's straight path up column 59
            // from row 100.
            BattleSetup.Set(castle, 59, 80, CastlesCommon.CASTLE_PIECE_PIT);
            CastleCombat combat = BattleSetup.Start(castle, null, Attackers(CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN, 59, 100, 1));
            BattleSetup.Run(combat);

            int ballista = 0, oil = 0, traps = 0;
            combat.getAchievementStats(ref ballista, ref oil, ref traps);
            Assert.Equal(1, traps);
            Assert.Equal(1, combat.sfxGetNumPitsOpen());
            // The pit's damage equals World's Castle_Pit_Damage of 50.
            Assert.Contains(combat.getDamagedBuildingList(), b => b.elementType == CastlesCommon.CASTLE_PIECE_PIT && b.damage == 50);
            Assert.True(combat.hasAttackerWon());

            // The defender's reuse-pits card keeps the opened pit hurting for longer.
            var research = new CastleResearchData { cardInPlay1 = CardTypes.CARDTYPE_REUSE_PITS };
            // Uses the same castle map, now with the defender's reuse-pits card in play; the
            // attacker research stays empty.
            CastleCombat withCard = BattleSetup.Start(castle, null, Attackers(CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN, 59, 100, 1), defenderResearch: research);
            BattleSetup.Run(withCard);
            // OfType filters the damaged list down to BattleBuilding entries, which carry openPit
            // and endingTick, and Single requires exactly one opened pit.
            long EndingTick(CastleCombat c) => c.getDamagedBuildingList().OfType<BattleBuilding>().Single(b => b.openPit).endingTick;
            // The card adds exactly 150 ticks to the pit's ending tick.
            Assert.Equal(EndingTick(combat) + 150, EndingTick(withCard));
        }

        [Fact]
        public void OilPotsBurnAttackersNearby()
        {
            byte[] defenders = BattleSetup.Empty();
            // An oil pot at (61, 75), beside the column of peasants at x 58 to 60 marching up from
            // row 100.
            BattleSetup.Set(defenders, 61, 75, CastlesCommon.CASTLE_UNIT_DEFENDER_OIL);
            CastleCombat combat = BattleSetup.Start(BattleSetup.Empty(), defenders, Attackers(CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT, 58, 100, 3));
            BattleSetup.Run(combat);

            int ballista = 0, oil = 0, traps = 0;
            combat.getAchievementStats(ref ballista, ref oil, ref traps);
            // Exactly one oil pour over the whole battle, yet it kills at least one peasant by
            // fire.
            Assert.Equal(1, oil);
            Assert.True(combat.sfxGetNumTroopDeathsOnFire() > 0);
            Assert.True(combat.getAttackerList().Count < 3);

            // A pot pours on an attacker standing two cells above it.
            defenders = BattleSetup.Empty();
            BattleSetup.Set(defenders, 59, 92, CastlesCommon.CASTLE_UNIT_DEFENDER_OIL);
            byte[] attackers = BattleSetup.Empty();
            BattleSetup.Set(attackers, 59, 90, CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT);
            BattleSetup.Set(attackers, 0, 0, CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT);
            // The trailer aims the catapult at the centre (59, 59); the peasant at (0, 0) is the
            // second attacker.
            combat = BattleSetup.Start(BattleSetup.Empty(), defenders, attackers.Concat(new byte[] { 59, 90, 59, 59 }).ToArray());
            for (int i = 0; i < 50; i++)
                combat.tick();
            combat.getAchievementStats(ref ballista, ref oil, ref traps);
            Assert.Equal(1, oil);
        }

        [Fact]
        public void PillageClockRunsDownWhileAttackersPillageThenTheyLeave()
        {
            // Pillage 3 times PillageClockBase 20 gives PillageClockMax 60.
            CastleCombat combat = BattleSetup.Start(BattleSetup.Empty(), null, Attackers(CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN, 55, 100, 6), pillage: 3);
            Assert.Equal(60, combat.PillageClockMax);
            // Tracks the smallest positive clock value seen; zero readings are left out.
            int lowest = int.MaxValue;
            bool carriersChosen = false;
            // Squared distance from the centre (59, 59), which is enough for ordering.
            int Distance(CastleElement t) => (t.xPos - 59) * (t.xPos - 59) + (t.yPos - 59) * (t.yPos - 59);
            // Ticks by hand, capped by TickValue, so the clock and the carriers can be checked
            // after every tick.
            while (!combat.hasBattleFinished() && combat.TickValue < 20000)
            {
                combat.tick();
                if (combat.PillageClock > 0)
                    lowest = Math.Min(lowest, combat.PillageClock);
                List<BattleTroop> troops = combat.getAttackerList().Cast<BattleTroop>().ToList();
                if (!carriersChosen && troops.Any(t => t.pillageCarry))
                {
                    // The three attackers nearest the centre carry the loot.
                    carriersChosen = true;
                    Assert.Equal(3, troops.Count(t => t.pillageCarry));
                    // No carrier is farther from the centre than the nearest non-carrier.
                    Assert.True(troops.Where(t => t.pillageCarry).Max(Distance) <= troops.Where(t => !t.pillageCarry).Min(Distance));
                }
            }
            Assert.True(carriersChosen);
            // The clock fell below its maximum of 60, and the lowest positive reading was at least
            // 1.
            Assert.InRange(lowest, 1, 59);
            Assert.True(combat.hasAttackerWon());
            // The share taken equals the pillage value of 3, and all six attackers live because no
            // defenders were placed.
            Assert.Equal(3, combat.pillagePercentSuccessfullyTaken());
            Assert.Equal(6, combat.getAttackerList().Count);
        }
    }

    public class BattleSoundTests
    {
        [Fact]
        public void QueuesCountEventsAndDropThoseOlderThanTheirGap()
        {
            // No battle is started; TickValue is set by hand so that each event is stamped at tick
            // 10.
            var combat = new CastleCombat { soundTracking = true, TickValue = 10 };
            combat.buildingDestroyedSFX(CastlesCommon.CASTLE_PIECE_WOOD_WALL);
            combat.buildingDestroyedSFX(CastlesCommon.CASTLE_PIECE_STONE_TOWER3);
            combat.buildingDestroyedSFX(CastlesCommon.CASTLE_PIECE_MOAT);
            combat.buildingDestroyedSFX(CastlesCommon.CASTLE_PIECE_STONE_WALL);
            Assert.Equal((1, 1, 1), (combat.sfxGetNumWoodDestroyed(), combat.sfxGetNumStoneLargeDestroyed(), combat.sfxGetNumStoneSmallDestroyed()));

            combat.TickValue = 20;
            // The ninth argument, 10, is the gap the wood counter follows: at tick 20 the tick-10
            // event is 10 ticks old and stays.
            combat.processSoundTrackingQueue(0, 0, 0, 0, 0, 0, 0, 0, 10, 0, 0, 0);
            Assert.Equal(1, combat.sfxGetNumWoodDestroyed());
            combat.TickValue = 21;
            // At tick 21 the event is 11 ticks old, past the gap of 10, so it is dropped.
            combat.processSoundTrackingQueue(0, 0, 0, 0, 0, 0, 0, 0, 10, 0, 0, 0);
            Assert.Equal(0, combat.sfxGetNumWoodDestroyed());
        }
    }
}
