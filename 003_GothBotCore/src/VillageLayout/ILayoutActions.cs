namespace GothBot.Core.VillageLayout
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface ILayoutActions
    {
        void PlaceBuilding(int villageId, int buildingType, int x, int y);
    }
}
