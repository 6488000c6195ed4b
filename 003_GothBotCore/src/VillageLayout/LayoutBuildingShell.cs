/*
 * Applies the placement decision for one layout item. It issues a single PlaceBuilding call at the
 * item's coordinates for Place or PlaceDirectly, does nothing for any other action, and returns
 * the action.
 */
namespace GothBot.Core.VillageLayout
{
    public static class LayoutBuildingShell
    {
        public static BuildingPlacementAction Run(
            int villageId,
            LayoutBuildingItem item,
            bool waitForResources,
            ILayoutActions actions)
        {
            BuildingPlacementAction action = LayoutBuildingPlanner.DecidePlacement(item, waitForResources);
            if (action == BuildingPlacementAction.Place || action == BuildingPlacementAction.PlaceDirectly)
            {
                actions.PlaceBuilding(villageId, item.BuildingType, item.X, item.Y);
            }
            return action;
        }
    }
}
