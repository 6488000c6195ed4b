/*
 * Plain data holder filled by the schedule parser, one instance per accepted row.
 */
using System;

namespace GothBot.Core.Bombs
{
    /// <summary>
    /// One launch's entry in the server's final, authoritative schedule
    /// payload.
    /// </summary>
    public sealed class ServerPlannedLaunch
    {
        public int SourceVillageId { get; set; }
        public long ArmyIndex { get; set; }
        public DateTime LaunchAtUtc { get; set; }
        public int? SingleUseCardId { get; set; }
        public int? TimeframeCardId { get; set; }
        /// <summary>
        /// Single-use wins over timeframe: ids 4 and 7 give 4, null and 7 give 7, and both null
        /// give 0.
        /// </summary>
        public int EffectiveCardId => SingleUseCardId ?? TimeframeCardId ?? 0;
    }
}
