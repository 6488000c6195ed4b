/*
 * Mutable data carriers for one village's offer to a coordinated bomb. The session payload builder
 * copies each property into JSON by hand, so a renamed or added property stays off the wire until
 * that builder changes too.
 */
using System.Collections.Generic;

namespace GothBot.Core.Bombs
{
    /// <summary>
    /// One timeframe card, serialized as an entry under availableTimeframeCards.
    /// </summary>
    public sealed class CoordBombTimeframeCard
    {
        public int Id { get; set; }
        public double Multiplier { get; set; }
        public int WindowSeconds { get; set; }
    }

    public sealed class CoordBombContribution
    {
        public int SourceVillageId { get; set; }
        public string FormationName { get; set; } = "";
        public string AttackType { get; set; } = "Vandalize";
        public List<int> AvailableSingleUseCardIds { get; set; } = new List<int>();
        public List<CoordBombTimeframeCard> AvailableTimeframeCards { get; set; } = new List<CoordBombTimeframeCard>();
        public double BaseTravelSeconds { get; set; }
        public int Stage { get; set; }
        public double DelayAfterPreviousSeconds { get; set; }
    }
}
