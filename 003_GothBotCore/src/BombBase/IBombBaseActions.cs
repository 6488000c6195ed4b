namespace GothBot.Core.BombBase
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface IBombBaseActions
    {
        bool TryHoldBanquet(int villageId, int level);
    }
}
