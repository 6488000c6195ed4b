/*
 * Guards for a deferred wave-restart job, plus a test for hostile arrivals. The lifecycle planner
 * decides whether to schedule a run, which snapshot time must follow an impact, and when to stop.
 * The monitor checks a single army snapshot against a village and the current time.
 */
using System;

namespace GothBot.Core.Defence
{
    /// <summary>
    /// Lifecycle guards for resolving a deferred wave-restart settlement.
    /// </summary>
    public static class DefenceWaveLifecyclePlanner
    {
        public static bool ShouldScheduleNewRun(bool jobAlreadyExists) => !jobAlreadyExists;

        public static DateTime RequiredSnapshotAfterImpact(DateTime priorServerSnapshot)
        {
            // A snapshot must be strictly later than the prior one, so one tick is added. MaxValue
            // is returned unchanged because adding a tick to it would throw.
            return priorServerSnapshot == DateTime.MaxValue
                ? DateTime.MaxValue
                : priorServerSnapshot.AddTicks(1);
        }

        public static bool ShouldStop(bool villageStillOwned, bool manualStopRequested) =>
            !villageStillOwned || manualStopRequested;
    }

    public readonly struct DefenceArmySnapshot
    {
        public DefenceArmySnapshot(
            int targetVillageId,
            double localEndTime,
            int lootType,
            int attackType,
            bool dead,
            bool reinforcements)
        {
            TargetVillageId = targetVillageId;
            LocalEndTime = localEndTime;
            LootType = lootType;
            AttackType = attackType;
            Dead = dead;
            Reinforcements = reinforcements;
        }

        public int TargetVillageId { get; }

        public double LocalEndTime { get; }

        public int LootType { get; }

        public int AttackType { get; }

        public bool Dead { get; }

        public bool Reinforcements { get; }
    }

    /// <summary>
    /// Recognizes a hostile arrival at a village.
    /// </summary>
    public static class DefenceWaveMonitor
    {
        /// <summary>
        /// Armies whose LootType is at or above this value fail the hostile test; only negative
        /// values pass.
        /// </summary>
        private const int FirstSystemLootType = 0;
        private const int DefenceReport = 30;
        private const int DefenceReportDodged = 31;

        public static bool IsIncomingAttack(
            DefenceArmySnapshot army,
            int villageId,
            double nowSeconds,
            double minimumLeadSeconds = 0.0)
        {
            // Every test must pass; e.g. with now 100 and lead 5, an army ending at 105 is
            // rejected and one ending at 105.1 is accepted.
            return !army.Dead
                && !army.Reinforcements
                && army.TargetVillageId == villageId
                && army.LootType < FirstSystemLootType
                && army.AttackType != DefenceReport
                && army.AttackType != DefenceReportDodged
                && army.LocalEndTime > nowSeconds + minimumLeadSeconds;
        }
    }
}
