/*
 * Two enums for placement steps and plan warnings, numbered from zero.
 */
namespace GothBot.Core.VillageLayout
{
    public enum BuildingPlacementAction { AlreadyPresent, PlaceDirectly, Place, StopQueueFull, StopWaitResources, Skip }

    public enum PlanWarningCode { MissingStockpile, DuplicateEntry, OverlappingFootprint }
}
