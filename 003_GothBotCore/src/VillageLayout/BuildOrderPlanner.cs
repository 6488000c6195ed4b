/*
 * Decides the first build step so that a stockpile exists before anything else. The step is to
 * proceed if one already stands, otherwise to place the plan's stockpile entry, or to report a
 * block when the plan has none. Callers match on the record type of the result.
 */
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.VillageLayout
{
    public abstract record BuildOrderResult
    {
        public sealed record ProceedNormally : BuildOrderResult;
        public sealed record PlaceStockpileFirst(PlanEntry Entry) : BuildOrderResult;
        public sealed record BlockedMissingStockpile : BuildOrderResult;
    }

    public static class BuildOrderPlanner
    {
        public const int StockpileTypeId = 2;

        public static BuildOrderResult FirstAction(IReadOnlyList<PlanEntry> plan, HashSet<int> existingBuildingTypeIds)
        {
            if (existingBuildingTypeIds.Contains(StockpileTypeId))
            {
                return new BuildOrderResult.ProceedNormally();
            }

            // Only the first stockpile entry in plan order is used; any later ones are ignored.
            PlanEntry stockpileEntry = plan.FirstOrDefault(e => e.TypeId == StockpileTypeId);
            if (stockpileEntry != null)
            {
                return new BuildOrderResult.PlaceStockpileFirst(stockpileEntry);
            }

            return new BuildOrderResult.BlockedMissingStockpile();
        }
    }
}
