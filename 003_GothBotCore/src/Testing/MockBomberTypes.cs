using System;
using System.Collections.Generic;
using GothBot.Core.Bombs;

namespace GothBot.Core.Testing
{
    // ---------------------------------------------------------------
    // Stand-in records used by test scenarios.
    // ---------------------------------------------------------------

    /// <summary>One simulated army on the world map.</summary>
    public sealed record SimulatedArmy(
        long Id,
        int FromVillageId,
        int ToVillageId,
        int AttackType,
        int PillagePercent,
        string Feature,
        DateTime LaunchAt)
    {
        /// <summary>Arrival time. Test scenarios set ArrivesAt directly when
        /// they need predictable arrival order.</summary>
        public DateTime ArrivesAt { get; init; }

        /// <summary>The formation that produced this army, if known.</summary>
        public string FormationName { get; init; } = "";

        /// <summary>The speed card the launch carried, if any.</summary>
        public int? SpeedCardId { get; init; }
    }

    /// <summary>One bomb launch. Pure record (no driver state).</summary>
    public sealed record MockBombLaunch(
        int SourceVillageId,
        long ArmyIndex,         // our local id space (1, 2, 3...)
        string FormationName,
        int AttackType,
        TimeSpan BaseTravel,
        int PillagePercent = 0);

    /// <summary>A multi-launch run.</summary>
    public sealed record MockBombRun(
        IReadOnlyList<long> ArmyIds,
        TimeSpan ArrivalSpread,
        ShotgunPlan Plan);

    /// <summary>An alert produced by the radar tick.</summary>
    public sealed record MockRadarAlert(
        long ArmyId,
        int SourceVillageId,
        int TargetVillageId,
        DateTime ArrivesAt);
}
