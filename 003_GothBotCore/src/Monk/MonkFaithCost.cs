/*
 * Maps a route command's dropdown index to the per-monk faith cost held in a cost table, so the
 * cost of a send can be worked out from plain values.
 */
namespace GothBot.Core.Monk
{
    /// <summary>Faith-point cost per monk for each route command. Pure value type so the send confirmation math can be pinned down without a live client.</summary>
    public sealed record MonkFaithCostTable
    {
        public int Interdiction { get; init; }
        public int Restoration { get; init; }
        public int Blessing { get; init; }
        public int Inquisition { get; init; }
        public int Absolution { get; init; }
        public int Excommunication { get; init; }
    }
    public static class MonkFaithCostCalc
    {
        /// <summary>Returns the per-monk faith cost for the route's command index (0=Interdiction..5=Excommunication, matching the route dropdown), or null for an unrecognised index.</summary>
        public static int? PerMonkCost(int routeCommandIndex, MonkFaithCostTable costs)
        {
            // The case order follows the dropdown, so reordering either one changes which cost a
            // command is charged; any index outside 0 to 5, negatives included, gives null rather
            // than a zero cost.
            switch (routeCommandIndex)
            {
                case 0: return costs.Interdiction;
                case 1: return costs.Restoration;
                case 2: return costs.Blessing;
                case 3: return costs.Inquisition;
                case 4: return costs.Absolution;
                case 5: return costs.Excommunication;
                default: return null;
            }
        }
    }
}
