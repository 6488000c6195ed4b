namespace GothBot.Core.Banquet
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface IBanquetActions
    {
        void PlayBanquet(int villageId, BanquetSlot slot);
    }
}
