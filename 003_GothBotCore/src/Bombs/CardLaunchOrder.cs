/*
 * Builds the launch sequence of card ids from the profile's card strip. One pass splits the slots
 * into the active global card, the non-global cards and the other global cards, and the three
 * groups are joined in that order, keeping strip order within each group.
 */
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Bombs;

/// <summary>
/// One row of the profile's card strip as consumed by <see cref="CardLaunchOrder"/>.
/// Slots with CardTypeId 0 are never treated as global cards.
/// </summary>
public readonly record struct CardLaunchSlot(long Id, int CardTypeId);

/// <summary>
/// Orders card ids for launch: the currently active global card first, then every
/// non-global card, then the remaining global cards grouped by type in ascending
/// multiplier order (cards without a known multiplier count as 0).
/// </summary>
public static class CardLaunchOrder
{
    public static IReadOnlyList<long> Order(
        IReadOnlyList<CardLaunchSlot> slots,
        int currentlyActiveCardTypeId,
        ISet<int> globalCardIds,
        IReadOnlyDictionary<int, double> multiplierByCardId)
    {
        // A null strip gives an empty list; a null set or map becomes empty, so with no global set
        // every card counts as non-global.
        if (slots is null) return [];
        globalCardIds ??= new HashSet<int>();
        multiplierByCardId ??= new Dictionary<int, double>();

        List<CardLaunchSlot> actives = [];
        List<CardLaunchSlot> eliminated = [];
        List<CardLaunchSlot> survivors = [];
        foreach (var s in slots)
        {
            bool isGlobal = s.CardTypeId != 0 && globalCardIds.Contains(s.CardTypeId);
            // Every slot of the active type goes first, not just one; an active type id of 0
            // matches nothing, so all global cards then fall into the last group.
            if (isGlobal && currentlyActiveCardTypeId != 0 && s.CardTypeId == currentlyActiveCardTypeId)
                actives.Add(s);
            else if (!isGlobal)
                eliminated.Add(s);
            else
                survivors.Add(s);
        }

        // OrderBy is stable and GroupBy keeps the order in which types first appear, so types with
        // equal multipliers keep strip order: types with multipliers 4, 2 and none come out as
        // none (0), then 2, then 4.
        var groupedSurvivors = survivors
            .GroupBy(s => s.CardTypeId)
            .OrderBy(g => multiplierByCardId.TryGetValue(g.Key, out var multiplier) ? multiplier : 0d)
            .SelectMany(g => g);

        var order = actives
            .Concat(eliminated)
            .Concat(groupedSurvivors);
        // Only the ids are returned, so an id that appears twice in the strip appears twice in the
        // result.
        return order
            .Select(s => s.Id)
            .ToList();
    }
}
