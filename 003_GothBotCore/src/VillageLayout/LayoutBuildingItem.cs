/*
 * One layout building with its position and the build-menu, occupancy and placement-check results
 * that DecidePlacement reads to choose an action.
 */
namespace GothBot.Core.VillageLayout
{
    public sealed record LayoutBuildingItem
    {
        public int BuildingType { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public bool IsAvailableInBuildMenu { get; set; }
        public bool IsAlreadyPresent { get; set; }
        public bool IsPlanPositionOccupied { get; set; }
        public bool PlacementCheckPassed { get; set; }
        public int ErrorCode { get; set; }
    }
}
