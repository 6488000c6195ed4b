namespace GothBot.Core.FreeCard
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface IFreeCardActions
    {
        void RevealCard();
    }
}
