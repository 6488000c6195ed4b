using System;

namespace CommonTypes
{
    /// <summary>
    /// World settings sent by the server; the caller fills every field.
    /// </summary>
    [Serializable]
    public class WorldData
    {
        // Trader capacity per resource type, indexed by resource type.
        public int[] traderCarryingLevels = new int[0];
        // Sub-levels per rank, indexed by rank.
        public int[] ranks_Levels = new int[0];

        // Trading post price curve per carrying-level class; scalars are tenths.
        public int TradingPost_1_Scalar, TradingPost_1_Divider;
        public int TradingPost_10_Scalar, TradingPost_10_Divider;
        public int TradingPost_20_Scalar, TradingPost_20_Divider;
        public int TradingPost_50_Scalar, TradingPost_50_Divider;
        public int TradingPost_100_Scalar, TradingPost_100_Divider;
        public int TradingPost_500_Scalar, TradingPost_500_Divider;
        public int TradingPost_1000_Scalar, TradingPost_1000_Divider;

        // Castle piece construction times.
        public int castleConstrTime_StoneWall, castleConstrTime_WoodWall;
        public int castleConstrTime_StoneTower1, castleConstrTime_StoneTower2, castleConstrTime_StoneTower3, castleConstrTime_StoneTower4;
        public int castleConstrTime_WoodTower, castleConstrTime_GuardHouse, castleConstrTime_Smelter;
        public int castleConstrTime_Moat, castleConstrTime_Pit, castleConstrTime_GateHouse, castleConstrTime_GateHouse_Wood;
        public int castleConstrTime_Turret, castleConstrTime_Tunnel, castleConstrTime_Ballista, castleConstrTime_Bombard;

        // Castle piece costs.
        public int castleCost_StoneWall, castleCost_WoodWall;
        public int castleCost_StoneTower1, castleCost_StoneTower2, castleCost_StoneTower3, castleCost_StoneTower4;
        public int castleCost_WoodTower, castleCost_GuardHouse, castleCost_Smelter, castleCost_Moat, castleCost_Pit, castleCost_OilPot;
        public int castleCost_GateHouse, castleCost_GateHouse_Wood, castleCost_Turret_Wood, castleCost_Turret_Stone;
        public int castleCost_Tunnel, castleCost_BallistaTower, castleCost_Bombard_Iron;

        // Battle clocks, in ticks per unit.
        public int PillageClockBase, RansackClockBase, RaidClockBase, ScoutReportClockBase;

        // Battle settings.
        public int Castle_ArcherArrow_ArrowSpeed;
        public int Castle_ArcherArrow_DamageAgainstTower, Castle_ArcherArrow_DamageAgainstWall, Castle_ArcherArrow_DamageDefault;
        public int Castle_Catapult_Frequency, Castle_Catapult_UnitDamage, Castle_Catapult_BuildingDamage, Castle_Catapult_BuildingSplashDamage;
        public int Castle_Pikeman_BlockRechargeTime;
        public int Castle_Pit_Damage;
        public int castleHPS_Pit;
    }
}
