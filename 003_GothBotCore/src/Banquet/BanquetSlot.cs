using System;

namespace GothBot.Core.Banquet
{
    /// <summary>
    /// One "slot" in the banquet scheduler's output: a group of resource types all being
    /// held at the same level. The scheduler repeatedly takes the smallest remaining non-zero
    /// quantity as the level and activates every resource still holding at least that much --
    /// a slot captures one such group.
    /// </summary>
    public sealed record BanquetSlot
    {
        /// <summary>Number of resource types in this group (e.g. 3 means the group holds
        /// 3 resources at the same level).</summary>
        public int ResourceCount { get; set; }

        /// <summary>The level each resource in this group is held at (the amount this slot
        /// takes off each of them).</summary>
        public int AmountPerResource { get; set; }

        /// <summary>0-based indices into the 8-resource array identifying which resource
        /// types are in this group, in ascending index order.</summary>
        public int[] ResourceIndices { get; set; } = Array.Empty<int>();
    }
}
