/*
 * Turns a dispatch count and per-village slot outcomes into one summary line, treating any entry
 * whose outcome is not Launched as a failure.
 */
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Bombs
{
    /// <summary>
    /// Builds the human-readable end-of-wave summary line from a dispatch run.
    /// Pure static class with no runtime dependencies beyond the slot outcomes.
    /// </summary>
    public static class WaveResultSummary
    {
        public static string Build(
            int dispatchedCount,
            IReadOnlyDictionary<int, SlotOutcomeEntry> outcomes)
        {
            // A null outcomes map counts as empty and yields the all-launched message.
            var failures = (outcomes ?? new Dictionary<int, SlotOutcomeEntry>())
                .Where(kv => kv.Value.Outcome != SlotOutcome.Launched)
                .ToList();

            if (failures.Count == 0)
                return $"Wave complete — all {dispatchedCount} attack(s) launched.";

            // The launched figure is derived, not counted: 5 dispatched with 2 failing entries
            // gives 3/5.
            int launched = dispatchedCount - failures.Count;
            // Failures are listed in the map's enumeration order.
            string failureList = string.Join("; ", failures.Select(
                kv => $"village {kv.Key} ({kv.Value.Reason})"));
            return $"Wave complete — {launched}/{dispatchedCount} attack(s) launched, " +
                   $"{failures.Count} failed: {failureList}";
        }
    }
}
