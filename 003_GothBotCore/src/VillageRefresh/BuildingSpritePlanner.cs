/*
 * Windmill animations are created only for building type 14, and only when a base sprite exists.
 */
namespace GothBot.Core.VillageRefresh
{
    public static class BuildingSpritePlanner
    {
        public static bool ShouldCreateWindmillAnimations(int buildingType, bool hasBaseSprite) =>
            buildingType == 14 && hasBaseSprite;
    }
}
