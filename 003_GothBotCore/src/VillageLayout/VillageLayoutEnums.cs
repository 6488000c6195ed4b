namespace GothBot.Core.VillageLayout
{
    public enum BuildingPlacementAction { AlreadyPresent, PlaceDirectly, Place, StopQueueFull, StopWaitResources, Skip }

    public enum PlanWarningCode { MissingStockpile, DuplicateEntry, OverlappingFootprint }

    /// <summary>Handed in by the library's caller.</summary>
    public interface ILayoutActions
    {
        void PlaceBuilding(int villageId, int buildingType, int x, int y);
    }
}
