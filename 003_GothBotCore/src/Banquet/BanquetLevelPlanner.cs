/*
 * Splits eight resource quantities into banquet slots by repeatedly taking the smallest remaining
 * positive amount off every resource that still holds at least that much. It works on a copy and
 * returns slots in the order formed. Each slot has fewer resources than the one before, because
 * every pass zeroes at least one resource.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Banquet
{
    /// <summary>
    /// Computes which resources to activate together and at what level, given the runner
    /// village's 8 current resource levels.
    ///
    /// Algorithm:
    /// 1. Find the smallest remaining quantity that is still above 0. If none is left, stop.
    /// 2. Take every resource whose remaining quantity is AT LEAST that level as ONE group --
    ///    all of them get that same level as one banquet slot. Subtract that level from each
    ///    taken resource's remaining quantity.
    /// 3. Repeat, at most 8 times.
    /// </summary>
    public static class BanquetLevelPlanner
    {
        private const int ResourceTypes = 8;

        /// <summary>
        /// Computes BanquetSlot[] from the runner village's 8 current resource levels.
        /// Throws ArgumentException if resourceLevels isn't exactly 8 elements.
        /// </summary>
        public static BanquetSlot[] Compute(int[] resourceLevels)
        {
            // Null and any length other than eight are rejected before anything is copied.
            if (resourceLevels == null || resourceLevels.Length != ResourceTypes)
                throw new ArgumentException(
                    $"resourceLevels must have exactly {ResourceTypes} elements.", nameof(resourceLevels));

            var remaining = (int[])resourceLevels.Clone();
            var slots = new List<BanquetSlot>();

            // Each slot clears at least one resource to 0, so the loop ends within 8
            // iterations anyway. Hard cap documents intent.
            for (int guard = 0; guard < ResourceTypes; guard++)
            {
                // Find the current smallest non-zero remaining quantity.
                int level = int.MaxValue;
                // Zero and negative entries never set the level, and since they are below any
                // positive level they are never taken either.
                for (int i = 0; i < ResourceTypes; i++)
                    if (remaining[i] > 0 && remaining[i] < level)
                        level = remaining[i];

                // If level is still int.MaxValue, no positive entry remains, so an all-zero input
                // returns an empty array.
                if (level == int.MaxValue)
                    break; // no non-zero resource left

                // Take EVERY resource whose remaining quantity is at least `level` as one
                // group -- all of them get this same level.
                var taken = new List<int>();
                for (int i = 0; i < ResourceTypes; i++)
                {
                    // This takes every positive entry, and those equal to level drop to 0.
                    // Example: [5,3,3,0,0,0,0,1] yields (4 resources, 1), then (3, 2), then (1,
                    // 2).
                    if (remaining[i] >= level)
                    {
                        taken.Add(i);
                        remaining[i] -= level;
                    }
                }

                slots.Add(new BanquetSlot
                {
                    ResourceCount   = taken.Count,
                    AmountPerResource = level,
                    ResourceIndices  = taken.ToArray(),
                });
            }

            return slots.ToArray();
        }
    }
}
