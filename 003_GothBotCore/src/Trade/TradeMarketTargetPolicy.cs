/*
 * Builds the market id list for a trade run from the stored targets, keeping only positive ids
 * without repeats. When none remain, it falls back to the local market id.
 */
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Trade;

/// <summary>
/// Resolves which markets a Trade run should visit. Empty persisted targets mean
/// "act in this parish's market"; non-positive ids are ignored and duplicates are
/// dropped.
/// </summary>
public static class TradeMarketTargetPolicy
{
    public static List<int> Resolve(IEnumerable<int> persistedTargets, int localParishMarketId)
    {
        var targets = (persistedTargets ?? Enumerable.Empty<int>())
            .Where(id => id > 0)
            .Distinct()
            .ToList();
        // If neither source gives a usable id, for example stored [0, -2] with a local id of 0,
        // the result is an empty list.
        if (targets.Count == 0 && localParishMarketId > 0)
        {
            targets.Add(localParishMarketId);
        }

        return targets;
    }
}
