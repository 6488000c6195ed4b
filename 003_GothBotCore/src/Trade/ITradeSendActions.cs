namespace GothBot.Core.Trade
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface ITradeSendActions
    {
        void SendResources(int fromVillageId, int toVillageId, int resourceId, int amount);
    }
}
