namespace GothBot.Core.CardRefresh
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface ICardRefreshActions
    {
        void RequestCardsRefresh();
    }
}
