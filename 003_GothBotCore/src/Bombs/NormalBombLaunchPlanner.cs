/*
 * Gets arrival offsets from NormalArrivalPlanner and places the anchor just late enough that the
 * earliest launch still respects the preparation time. Each launch time is then the anchor plus
 * that launch's offset minus its travel time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Bombs
{
    /// <summary>
    /// Computes when each launch for a single normal (vandalize) bomb must
    /// happen so every hop arrives at its planned offset from one shared
    /// anchor instant, scheduling everything backward from that anchor.
    /// </summary>
    public static class NormalBombLaunchPlanner
    {
        /// <summary>
        /// <paramref name="travelSeconds"/> is each launch's real target travel
        /// time in seconds, index 0 being the first-scheduled launch.
        ///
        /// <para><paramref name="delayAfterPreviousSeconds"/> holds each
        /// launch's arrival delay values; negative values are treated as zero.
        /// Both lists must have the same length.</para>
        /// </summary>
        public static IReadOnlyList<DateTime> ComputeLaunchTimes(
            DateTime nowUtc,
            IReadOnlyList<double> travelSeconds,
            IReadOnlyList<double> delayAfterPreviousSeconds,
            double minimumPreparationSeconds)
        {
            if (travelSeconds == null)
                throw new ArgumentNullException(nameof(travelSeconds));

            if (delayAfterPreviousSeconds == null)
                throw new ArgumentNullException(nameof(delayAfterPreviousSeconds));

            if (travelSeconds.Count != delayAfterPreviousSeconds.Count)
                throw new ArgumentException("Travel times and delay values must have the same length.");

            if (travelSeconds.Count == 0)
                return Array.Empty<DateTime>();

            // The last launch gets offset 0, so it arrives exactly at the anchor; every other
            // launch arrives its own offset away from it.
            var arrivalOffsets = NormalArrivalPlanner.ComputeOffsets(delayAfterPreviousSeconds);

            // Earliest anchor that still lets every scheduled launch be issued
            // no sooner than the required preparation time from now.
            var longestLeadSeconds = travelSeconds
                .Select((travel, index) => travel - arrivalOffsets[index])
                .Max();

            // Example: travel [100, 60], delays [0, 10] and preparation 5 give offsets [-10, 0]
            // and leads 110 and 60. The anchor is now+115, so the launches fall at now+5 and
            // now+55. A negative preparation time counts as 0.
            var tZero = nowUtc.AddSeconds(Math.Max(0d, minimumPreparationSeconds) + longestLeadSeconds);

            // The launch with the longest lead always leaves at exactly now plus preparation, and
            // the rest leave later.
            return travelSeconds
                .Select((travel, index) => tZero.AddSeconds(arrivalOffsets[index] - travel))
                .ToList();
        }
    }
}
