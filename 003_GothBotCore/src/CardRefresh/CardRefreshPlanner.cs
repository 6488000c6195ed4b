/*
 * Decides whether to request a card refresh: the shell asks the planner and calls the refresh
 * action only when at least one of scouting, trade or auto-farm is enabled, then returns whether
 * it made the request.
 */
namespace GothBot.Core.CardRefresh;

public sealed record CardRefreshInput
{
    public bool ScoutingEnabled { get; set; }

    public bool TradeEnabled { get; set; }

    public bool AutoFarmEnabled { get; set; }
}

public static class CardRefreshShell
{
    public static bool Run(CardRefreshInput input, ICardRefreshActions actions)
    {
        if (!CardRefreshPlanner.ShouldRequestRefresh(input))
            return false;

        actions.RequestCardsRefresh();
        return true;
    }
}

public static class CardRefreshPlanner
{
    public static bool ShouldRequestRefresh(CardRefreshInput input) =>
        input.ScoutingEnabled || input.TradeEnabled || input.AutoFarmEnabled;
}
