/*
 * Helpers for building and checking attack waves. The resolver turns active card ids into known
 * type ids, the limiter trims a formation's elements to the troops on hand, the parity check
 * compares a sent tuple with the six expected counts, the correlation picks the village id for a
 * response, and the catalog lists speed card type ids with their multipliers. None of them keeps
 * state, so each result depends only on its arguments.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Bombs;

/// <summary>
/// Resolves an active card id into a known profile type. The id may already be
/// a type id or may be a card instance id that maps to one.
/// </summary>
public static class ActiveCardTypeResolver
{
    public sealed class Match
    {
        public int ActiveCardId { get; set; }

        public int TypeId { get; set; }
    }

    public static Match? Find(
        IEnumerable<int> activeCardIds,
        ISet<int> knownTypeIds,
        Func<int, int> instanceToType)
    {
        if (activeCardIds is null || knownTypeIds is null || instanceToType is null)
            return null;

        // Ids are tried in input order and the first match wins; an id that is itself a known type
        // is taken directly, before the instance mapping is tried.
        foreach (var activeCardId in activeCardIds)
        {
            if (knownTypeIds.Contains(activeCardId))
                return new Match { ActiveCardId = activeCardId, TypeId = activeCardId };

            try
            {
                // Any exception from the mapping skips only this id, so the search goes on with
                // the next one.
                var type = instanceToType(activeCardId);
                if (knownTypeIds.Contains(type))
                    return new Match { ActiveCardId = activeCardId, TypeId = type };
            }
            catch
            {
                // An instance can be absent between refreshes or through client-data drift.
            }
        }

        // A null argument, an empty list or an id list with no match to a known type all give
        // null.
        return null;
    }
}

/// <summary>
/// Attack element types 90..94 take one
/// peasant/swordsman/archer/pikeman/catapult, every captain element type
/// 100..108 takes one captain, and unknown elements are kept. This bounds
/// the request to the available troops instead of mutating shared formations.
/// </summary>
public static class AttackFormationLimiter
{
    public static bool IsCaptain(byte elementType) => elementType is >= 100 and < 109;

    public static GothBot.Core.Defence.TroopCounts GetMissing(
        GothBot.Core.Defence.TroopCounts required,
        GothBot.Core.Defence.TroopCounts available) =>
        new(
            Math.Max(0, required.Peasants - available.Peasants),
            Math.Max(0, required.Archers - available.Archers),
            Math.Max(0, required.Pikemen - available.Pikemen),
            Math.Max(0, required.Swordsmen - available.Swordsmen),
            Math.Max(0, required.Catapults - available.Catapults),
            Math.Max(0, required.Captains - available.Captains));

    public static int[] SelectIndices(
        IReadOnlyList<byte> elementTypes,
        GothBot.Core.Defence.TroopCounts available,
        bool suppressCaptains)
    {
        // Local copies serve as countdown budgets, so the caller's counts stay unchanged;
        // suppressing captains sets the captain budget to zero, which drops every captain element.
        var peasants = available.Peasants;
        var archers = available.Archers;
        var pikemen = available.Pikemen;
        var swordsmen = available.Swordsmen;
        var catapults = available.Catapults;
        var captains = suppressCaptains ? 0 : available.Captains;
        var selected = new List<int>(elementTypes.Count);

        for (var i = 0; i < elementTypes.Count; i++)
        {
            // Each known element is kept while its budget was still positive before the decrement:
            // with 2 archers available, types 92, 92, 92 keep indices 0 and 1 and drop index 2.
            // Unknown types are always kept and use no budget.
            var keep = elementTypes[i] switch
            {
                90 => peasants-- > 0,
                91 => swordsmen-- > 0,
                92 => archers-- > 0,
                93 => pikemen-- > 0,
                94 => catapults-- > 0,
                var type when IsCaptain(type) => captains-- > 0,
                _ => true
            };

            if (keep)
                selected.Add(i);
        }

        // Kept indices come out in ascending order and point into the original element list.
        return selected.ToArray();
    }
}

/// <summary>
/// Proves a sent tuple exactly matched the in-memory formation selected for
/// an arrive-together wave. Captains are expected to be zero when suppressed.
/// </summary>
public static class AttackFormationParity
{
    public static bool IsExact(
        int[] expectedAndAvailable,
        int peasants,
        int archers,
        int pikemen,
        int swordsmen,
        int catapults,
        int captains,
        bool suppressCaptains = false)
    {
        if (expectedAndAvailable is null)
            throw new ArgumentNullException(nameof(expectedAndAvailable));
        // An array too short to hold all six counts fails the check instead of throwing; the
        // expected order is peasants, archers, pikemen, swordsmen, catapults, captains.
        if (expectedAndAvailable.Length < 6)
            return false;

        // With suppression, the captains argument must be zero whatever index 5 holds: if 2
        // captains are expected and 0 are sent, the check passes only when captains are
        // suppressed.
        return peasants == expectedAndAvailable[0]
            && archers == expectedAndAvailable[1]
            && pikemen == expectedAndAvailable[2]
            && swordsmen == expectedAndAvailable[3]
            && catapults == expectedAndAvailable[4]
            && captains == (suppressCaptains ? 0 : expectedAndAvailable[5]);
    }
}

/// <summary>
/// Response packets that omit village/city id are accepted against the most
/// recently requested village.
/// </summary>
public static class AttackRpcCorrelation
{
    /// <summary>
    /// A positive response id wins, and zero or a negative value falls back to the request's id: a
    /// response of 0 for a request of 512 gives 512.
    /// </summary>
    public static int ResolveVillageId(int responseVillageId, int requestVillageId) =>
        responseVillageId > 0 ? responseVillageId : requestVillageId;
}

/// <summary>
/// Attack speed card type ids and their multipliers; 2561-2563 are global cards.
/// </summary>
public static class AttackSpeedCardCatalog
{
    public const int BasicDiscipline = 2561;
    public const int AdvancedDiscipline = 2562;
    public const int ExpertDiscipline = 2563;
    public const int BasicLogistics = 2694;
    public const int AdvancedLogistics = 2695;
    public const int ExpertLogistics = 2696;

    /// <summary>
    /// Only the three Discipline ids count as global; the Logistics ids have multipliers but are
    /// not in this set.
    /// </summary>
    public static readonly HashSet<int> GlobalTypeIds =
    [
        BasicDiscipline,
        AdvancedDiscipline,
        ExpertDiscipline
    ];

    public static readonly Dictionary<int, double> Multipliers = new()
    {
        [BasicDiscipline] = 2,
        [AdvancedDiscipline] = 4,
        [ExpertDiscipline] = 6,
        [BasicLogistics] = 2,
        [AdvancedLogistics] = 3,
        [ExpertLogistics] = 5
    };
}
