/*
 * Apply pairs each time with its position, walks the times in order, and writes each adjusted time
 * back to its original slot, so callers' parallel lists of launches stay aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Bombs
{
    /// <summary>
    /// Enforces a minimum gap between consecutive launches: sorts a set of
    /// raw, possibly-too-close launch times ascending and pushes each later
    /// one back just far enough that no two launch closer together than
    /// <c>minGapSeconds</c> apart.
    /// </summary>
    public static class LaunchGapEnforcer
    {
        /// <summary>
        /// Returns one final launch time per input entry, at the same index
        /// as its input entry (output[i] corresponds to
        /// rawLaunchTimes[i]).
        /// </summary>
        public static IReadOnlyList<DateTime> Apply(IReadOnlyList<DateTime> rawLaunchTimes, double minGapSeconds)
        {
            if (rawLaunchTimes == null || rawLaunchTimes.Count == 0)
                return Array.Empty<DateTime>();

            // Checked after the empty case, so an empty list with a negative gap returns without
            // throwing.
            if (minGapSeconds < 0)
                throw new ArgumentOutOfRangeException(nameof(minGapSeconds), "minGapSeconds must be >= 0.");

            // OrderBy is stable, so equal raw times keep their input order and the earlier index
            // is the one left in place.
            var ordered = rawLaunchTimes
                .Select((t, i) => (Time: t, Index: i))
                .OrderBy(x => x.Time)
                .ToList();

            var result = new DateTime[rawLaunchTimes.Count];
            DateTime? lastFinal = null;

            foreach (var (rawTime, originalIndex) in ordered)
            {
                var finalTime = rawTime;
                if (lastFinal is { } last)
                {
                    // Compares against the previous final time rather than its raw time, so pushes
                    // cascade. Raw times at 0, 0.5 and 5 s with a 2-second gap become 0, 2 and 5
                    // s.
                    var earliestAllowed = last.AddSeconds(minGapSeconds);
                    if (finalTime < earliestAllowed)
                        finalTime = earliestAllowed;
                }

                result[originalIndex] = finalTime;
                lastFinal = finalTime;
            }

            return result;
        }
    }
}
