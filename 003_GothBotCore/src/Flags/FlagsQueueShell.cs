/*
 * Turns planner decisions into one QueueAttack call per attack and counts them. Also holds the
 * source-village snapshot and the selector that spreads flag attacks over eligible sources in
 * distance order, keeping each home parish under a flag cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Flags
{
    /// <summary>
    /// Applies FlagsQueuePlanner decisions to IFlagsQueueActions and returns
    /// the number of attacks queued.
    /// </summary>
    public static class FlagsQueueShell
    {
        public static int Run(IEnumerable<FlagsTargetState> targets, IFlagsQueueActions actions)
        {
            var decisions = FlagsQueuePlanner.Plan(targets);
            var queued = 0;

            foreach (var decision in decisions)
            {
                // Calls follow decision order, with each parish's attacks issued back to back.
                for (var i = 0; i < decision.AttacksToQueue; i++)
                {
                    actions.QueueAttack(decision.ParishId);
                    queued++;
                }
            }

            return queued;
        }
    }

    public sealed class FlagsSourceState
    {
        public int VillageId { get; set; }

        public int HomeParishId { get; set; }

        public double Distance { get; set; }

        public bool HasAvailableTroops { get; set; }

        public bool TemporarilyUnavailable { get; set; }

        /// <summary>
        /// Added to ReservedIncomingFlags to give the parish's flag load when the cap is checked.
        /// </summary>
        public int CurrentParishFlags { get; set; }

        public int ReservedIncomingFlags { get; set; }
    }

    /// <summary>
    /// Chooses nearby source villages for a set of flag attacks. Round-robins
    /// over sources in distance order and never exceeds the in-memory parish
    /// flag cap.
    /// </summary>
    public static class FlagsSourceSelector
    {
        private const int MaxParishFlags = 100;

        public static IReadOnlyList<int> Select(
            IEnumerable<FlagsSourceState> sources,
            int targetParishId,
            int attacksNeeded)
        {
            if (attacksNeeded <= 0)
                return new List<int>();

            // Drops sources without troops, paused sources, those with no home parish and those in
            // the target's own parish. Distance ties break by village id, so the order is stable.
            var available = sources
                .Where(s => s.HasAvailableTroops && !s.TemporarilyUnavailable)
                .Where(s => s.HomeParishId > 0 && s.HomeParishId != targetParishId)
                .OrderBy(s => s.Distance)
                .ThenBy(s => s.VillageId)
                .ToList();

            if (available.Count == 0)
                return new List<int>();

            // Sources in one parish may report different counts, so the highest
            // current-plus-reserved value is taken as the parish's load.
            var parishFlagCount = available
                .GroupBy(s => s.HomeParishId)
                .ToDictionary(
                    group => group.Key,
                    group => group.Max(s => s.CurrentParishFlags + s.ReservedIncomingFlags));

            var selected = new List<int>(attacksNeeded);
            var start = 0;

            // Each pass picks the first source under the cap, starting just after the last pick,
            // so one village can be chosen several times. E.g. with sources A and B and 3 attacks
            // needed, the result is A, B, A.
            while (selected.Count < attacksNeeded)
            {
                var madeProgress = false;

                for (var offset = 0; offset < available.Count; offset++)
                {
                    var sourceIndex = (start + offset) % available.Count;
                    var source = available[sourceIndex];
                    // Each pick raises its parish's count, so sources that share a parish use up
                    // the same 100-flag room.
                    if (parishFlagCount[source.HomeParishId] >= MaxParishFlags)
                        continue;

                    selected.Add(source.VillageId);
                    parishFlagCount[source.HomeParishId]++;
                    start = (sourceIndex + 1) % available.Count;
                    madeProgress = true;
                    break;
                }

                // Stops early once every parish is at the cap, so the result can be shorter than
                // attacksNeeded.
                if (!madeProgress)
                    break;
            }

            return selected;
        }
    }
}
