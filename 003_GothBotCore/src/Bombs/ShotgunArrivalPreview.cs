/*
 * Predicts the order in which shotgun launches land, assuming launch i leaves i gaps after the
 * first and arrives after its effective travel time.
 */
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Bombs
{
    public static class ShotgunArrivalPreview
    {
        public static IReadOnlyList<int> ArrivalRanks(
            IReadOnlyList<double> effectiveTravelSeconds,
            double gapSeconds = 1d)
        {
            if (effectiveTravelSeconds == null || effectiveTravelSeconds.Count == 0)
                return new List<int>();

            // Travel [10, 8.5, 9] with a gap of 1 arrives at 10, 9.5 and 11, giving ranks [1, 0,
            // 2]. Ties keep launch order because OrderBy is stable.
            var ordered = effectiveTravelSeconds
                .Select((travel, launchIndex) => (launchIndex, arrival: launchIndex * gapSeconds + travel))
                .OrderBy(pair => pair.arrival)
                .ToList();

            var ranks = new int[effectiveTravelSeconds.Count];
            for (int rank = 0; rank < ordered.Count; rank++)
                ranks[ordered[rank].launchIndex] = rank;
            return ranks;
        }
    }
}
