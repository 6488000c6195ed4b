/*
 * Turns a confirmed trade into a signed gold change: a buy subtracts the quote, a sell adds it,
 * and a failed trade or a non-positive quote adds nothing.
 */
namespace GothBot.Core.Trade;

/// <summary>
/// Converts confirmed trade outcomes into the session gold-delta counter.
/// Kept free of the UI assembly so tests cover each direction and failure path.
/// </summary>
public static class TradeGoldStatistics
{
    public static long GetConfirmedDelta(bool success, bool buy, int quotedGold)
    {
        if (!success || quotedGold <= 0)
        {
            return 0;
        }

        return buy ? -quotedGold : quotedGold;
    }
}
