/*
 * Converts per-launch delay values either into arrival offsets measured from the last launch or
 * into step-by-step gaps between neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Bombs
{
    public static class NormalArrivalPlanner
    {
        public static IReadOnlyList<double> ComputeOffsets(IReadOnlyList<double> delayFromFirstSeconds)
        {
            if (delayFromFirstSeconds == null)
                throw new ArgumentNullException(nameof(delayFromFirstSeconds));

            if (delayFromFirstSeconds.Count == 0)
                return Array.Empty<double>();

            var offsets = new double[delayFromFirstSeconds.Count];
            for (int i = 0; i < offsets.Length; i++)
                offsets[i] = Math.Max(0d, delayFromFirstSeconds[i]);

            // Anchoring on the last entry makes it 0 and the rest relative to it. After negatives
            // are raised to 0, the values [0, 5, 12] become [-12, -7, 0].
            var anchor = offsets[offsets.Length - 1];
            for (int i = 0; i < offsets.Length; i++)
                offsets[i] -= anchor;

            return offsets;
        }

        public static IReadOnlyList<double> ToIncrementalGaps(IReadOnlyList<double> delayFromFirstSeconds)
        {
            if (delayFromFirstSeconds == null)
                throw new ArgumentNullException(nameof(delayFromFirstSeconds));

            // Entry 0 stays 0, and each later gap is the difference from the raw previous value,
            // clamped at 0. So [0, 5, 3] gives [0, 5, 0], and an empty list gives an empty array.
            var gaps = new double[delayFromFirstSeconds.Count];
            for (int i = 1; i < gaps.Length; i++)
                gaps[i] = Math.Max(0d, delayFromFirstSeconds[i] - delayFromFirstSeconds[i - 1]);
            return gaps;
        }
    }
}
