/*
 * Spaces shotgun launches evenly, with offset i equal to i times the gap. For example, 3 launches
 * at 1.5 s give [0, 1.5, 3], and a count of 0 gives an empty list.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Bombs
{
    public static class ShotgunJitter
    {
        public static IReadOnlyList<double> ComputeOffsetsSeconds(int count, double gapSeconds = 1d)
        {
            if (count < 0) throw new ArgumentOutOfRangeException(nameof(count), "count must be >= 0.");
            if (gapSeconds <= 0) throw new ArgumentOutOfRangeException(nameof(gapSeconds), "gapSeconds must be > 0.");

            var offsets = new List<double>(count);
            for (int i = 0; i < count; i++)
                offsets.Add(i * gapSeconds);
            return offsets;
        }
    }
}
