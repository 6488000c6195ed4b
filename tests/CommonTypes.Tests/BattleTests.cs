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
        public const int Grid = 118;

        public static WorldData World() => new WorldData
        {
            Castle_ArcherArrow_ArrowSpeed = 8,
            Castle_ArcherArrow_DamageAgainstTower = 10,
            Castle_ArcherArrow_DamageAgainstWall = 15,
            Castle_ArcherArrow_DamageDefault = 20,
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

        public static void Set(byte[] map, int x, int y, int type) => map[y * Grid + x] = (byte)type;

        // A square of stone wall at the given distance round the keep.
        public static byte[] WallRing(int radius, int type = CastlesCommon.CASTLE_PIECE_STONE_WALL)
        {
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
            for (int i = 0; i < count; i++)
                Set(map, x + i, y, type);
            return map;
        }

        public static CastleCombat Start(byte[] castle, byte[] defenders, byte[] attackers, WorldData world = null, int pillage = 0)
        {
            var combat = new CastleCombat();
            combat.soundTracking = true;
            combat.startBattle(world ?? World(), CastlesCommon.compressCastleData(castle), null,
                defenders == null ? null : CastlesCommon.compressCastleData(defenders),
                CastlesCommon.compressCastleData(attackers), 0, 0, 0, 0, 1, null, new DateTime(2026, 1, 1),
                new CastleResearchData(), new CastleResearchData(), pillage, 0, 0, 0, false);
            return combat;
        }

        public static int Run(CastleCombat combat, int maxTicks = 20000)
        {
            int ticks = 0;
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
        [Fact]
        public void StrongAttackBreaksAWeakCastle()
        {
            byte[] castle = BattleSetup.WallRing(8, CastlesCommon.CASTLE_PIECE_WOOD_WALL);
            byte[] defenders = BattleSetup.Row(BattleSetup.Empty(), CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT, 57, 65, 2);
            byte[] attackers = BattleSetup.Row(BattleSetup.Empty(), CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN, 50, 100, 20);
            CastleCombat combat = BattleSetup.Start(castle, defenders, attackers);
            int ticks = BattleSetup.Run(combat);
            var n = combat.getBattleTroopNumbers();
            Console.WriteLine($"ticks {ticks} ended {combat.hasBattleFinished()} won {combat.hasAttackerWon()} att {n.numAttackingSwordsmen} def {n.numDefendingPeasants} destroyed {combat.numOfCastleInfrastructureTilesDestroyed()}");
            Assert.True(combat.hasBattleFinished());
            Assert.True(combat.hasAttackerWon());
        }

        [Fact]
        public void WeakAttackFailsAgainstAStrongCastle()
        {
            byte[] castle = BattleSetup.WallRing(8);
            byte[] defenders = BattleSetup.Empty();
            for (int i = -8; i <= 8; i += 2)
                BattleSetup.Set(defenders, 59 + i, 67, CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER);
            BattleSetup.Row(defenders, CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN, 55, 63, 8);
            byte[] attackers = BattleSetup.Row(BattleSetup.Empty(), CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT, 55, 100, 5);
            CastleCombat combat = BattleSetup.Start(castle, defenders, attackers);
            int ticks = BattleSetup.Run(combat);
            var n = combat.getBattleTroopNumbers();
            Console.WriteLine($"ticks {ticks} ended {combat.hasBattleFinished()} won {combat.hasAttackerWon()} att {n.numAttackingPeasants} def {n.numDefendingArchers}/{n.numDefendingSwordsmen}");
            Assert.True(combat.hasBattleFinished());
            Assert.False(combat.hasAttackerWon());
        }
    }
}
