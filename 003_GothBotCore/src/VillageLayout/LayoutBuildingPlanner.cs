/*
 * Judges build progress and placement for a village built from a layout plan. It checks whether
 * the starting set of buildings is done, and decides for each planned item whether to place it,
 * skip it or stop the run. These decisions never build anything themselves; LayoutBuildingShell
 * acts on them.
 */
namespace GothBot.Core.VillageLayout
{
    public static class LayoutBuildingPlanner
    {
        private const int TargetStockpile = 1;
        private const int TargetGranary = 1;
        private const int TargetHovels = 2;
        private const int TargetFood = 3;
        private const int TargetStoneQuarry = 4;
        private const int TargetWoodcutter = 4;

        public static bool IsBootstrapComplete(BootstrapState state)
        {
            // A target is met either when the village already has enough or when the plan holds
            // fewer than the target, so a plan with three woodcutters never blocks on four.
            // WoodcutterCount 2 with WoodcutterInPlan 4 is not met.
            bool stockOk = state.StockpileCount >= TargetStockpile || state.StockpileInPlan < TargetStockpile;
            bool granaryOk = state.GranaryCount >= TargetGranary || state.GranaryInPlan < TargetGranary;
            bool hovelOk = state.HovelCount >= TargetHovels || state.HovelInPlan < TargetHovels;
            bool foodOk = state.FoodCount >= TargetFood || state.FoodInPlan < TargetFood;
            bool quarryOk = state.StoneQuarryCount >= TargetStoneQuarry || state.StoneQuarryInPlan < TargetStoneQuarry;
            bool treeOk = state.WoodcutterCount >= TargetWoodcutter || state.WoodcutterInPlan < TargetWoodcutter;

            return stockOk && granaryOk && hovelOk && foodOk && quarryOk && treeOk;
        }

        public static BuildingPlacementAction DecidePlacement(
            LayoutBuildingItem item,
            bool waitForResources)
        {
            // Checks run in priority order: an occupied plan position first, then items missing
            // from the build menu, then a passed placement check, then the error codes.
            if (item.IsPlanPositionOccupied)
            {
                return BuildingPlacementAction.AlreadyPresent;
            }

            if (!item.IsAvailableInBuildMenu)
            {
                // An item missing from the build menu that is also not present gets PlaceDirectly,
                // skipping the placement check.
                return item.IsAlreadyPresent
                    ? BuildingPlacementAction.AlreadyPresent
                    : BuildingPlacementAction.PlaceDirectly;
            }

            if (item.PlacementCheckPassed)
            {
                return BuildingPlacementAction.Place;
            }

            if (item.ErrorCode == 3)
            {
                return BuildingPlacementAction.StopQueueFull;
            }

            // Error codes 4 and 6 stop the run only when waitForResources is set; otherwise they
            // fall through to Skip like any other failed check.
            if (waitForResources && (item.ErrorCode == 4 || item.ErrorCode == 6))
            {
                return BuildingPlacementAction.StopWaitResources;
            }

            return BuildingPlacementAction.Skip;
        }
    }
}
