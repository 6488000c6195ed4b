/*
 * For each open target parish, estimates how many more flag attacks to queue. Flags lost since the
 * last check are treated as landed attacks and removed from the in-flight count. Any flags not yet
 * covered by queued or in-flight attacks are then queued.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Flags
{
    public sealed class FlagsTargetState
    {
        public int ParishId { get; set; }

        public bool Closed { get; set; }

        public int CurrentFlags { get; set; }

        /// <summary>
        /// Compared with CurrentFlags to infer how many attacks have landed since this value was
        /// taken.
        /// </summary>
        public int LastFlags { get; set; }

        public int QueuedAttacks { get; set; }

        public int InFlightAttacks { get; set; }
    }

    public sealed class FlagsQueueDecision
    {
        public int ParishId { get; set; }

        public int AttacksToQueue { get; set; }

        public int UpdatedInFlight { get; set; }

        public int UpdatedLastFlags { get; set; }
    }

    /// <summary>
    /// Pure planner for flag attack orders. Side effects are supplied by the
    /// shell through IFlagsQueueActions.
    /// </summary>
    public static class FlagsQueuePlanner
    {
        public static IReadOnlyList<FlagsQueueDecision> Plan(IEnumerable<FlagsTargetState> targets)
        {
            var decisions = new List<FlagsQueueDecision>();

            foreach (var target in targets)
            {
                // Closed targets produce no decision at all, not a decision with zero attacks.
                if (target.Closed)
                    continue;

                var inFlight = target.InFlightAttacks;
                // E.g. last 5, current 3 and in flight 4 gives in flight 2; with 1 queued, 3 flags
                // minus 3 covered queues 0.
                if (target.CurrentFlags < target.LastFlags)
                {
                    var flagsTaken = target.LastFlags - target.CurrentFlags;
                    inFlight = Math.Max(0, inFlight - flagsTaken);
                }

                var queued = target.QueuedAttacks + inFlight;
                var attacksToQueue = Math.Max(0, target.CurrentFlags - queued);

                decisions.Add(new FlagsQueueDecision
                {
                    ParishId = target.ParishId,
                    AttacksToQueue = attacksToQueue,
                    UpdatedInFlight = inFlight,
                    UpdatedLastFlags = target.CurrentFlags
                });
            }

            return decisions;
        }
    }
}
