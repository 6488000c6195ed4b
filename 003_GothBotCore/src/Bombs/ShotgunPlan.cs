/*
 * Builds a launch plan for a set of armies and card stock. Single-use cards go one each to the
 * longest trips, the best timeframe card covers the next sends in a row, and each send's effective
 * travel time is its base travel divided by its card multiplier. Launch offsets come from those
 * effective times. The result lists the timeframe card to play first, one launch per input in
 * input order, and the gap between the first and last arrival.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Bombs;

public sealed record TimeframeCard(int CardId, double Multiplier, TimeSpan Window);
public sealed record SingleUseCard(int CardId, double Multiplier);

public sealed record CardInventory(
    IReadOnlyList<SingleUseCard> SingleUse,
    IReadOnlyList<TimeframeCard> Timeframe);

public sealed record PlannedLaunch(
    long SourceVillageId,
    long ArmyIndex,
    int? SingleUseCardId,
    TimeSpan LaunchOffset);

public sealed record ShotgunPlan(
    IReadOnlyList<int> TimeframeCardsToPlayFirstIds,
    IReadOnlyList<PlannedLaunch> Launches,
    TimeSpan ExpectedSpread);

public static class ShotgunPlanner
{
    /// <summary>
    /// Null arguments throw, and an empty launch list returns an empty plan with zero spread. Each
    /// (SourceVillageId, ArmyIndex) pair must be unique, because every lookup below is keyed on it
    /// and the final ToDictionary throws on a repeated pair.
    /// </summary>
    public static ShotgunPlan Plan(
        IReadOnlyList<LaunchCandidate> launches,
        CardInventory inventory,
        TimeSpan perLaunchLatency,
        BombLaunchMode mode = BombLaunchMode.Normal)
    {
        if (launches is null) throw new ArgumentNullException(nameof(launches));
        if (inventory is null) throw new ArgumentNullException(nameof(inventory));
        if (launches.Count == 0)
            return new ShotgunPlan(
                Array.Empty<int>(),
                Array.Empty<PlannedLaunch>(),
                TimeSpan.Zero);

        // A negative latency is treated as zero, which turns off both the timeframe window cap and
        // the minimum gap between sends.
        var latencySec = Math.Max(0.0, perLaunchLatency.TotalSeconds);

        // Sent-order pool: longest BaseTravel first so cards land on the most-loaded
        // sends, with deterministic tie-breaks. Card pool gets the same treatment so
        // the top multiplier always pairs with the longest send.
        var orderedCandidates = launches
            .OrderByDescending(l => l.BaseTravel)
            .ThenBy(l => l.SourceVillageId)
            .ThenBy(l => l.ArmyIndex)
            .ToList();

        var orderedCards = inventory.SingleUse
            .OrderByDescending(c => c.Multiplier)
            .ThenBy(c => c.CardId)
            .ToList();

        // Cards and sends pair by rank, and whichever list is longer keeps its extras unpaired.
        // For example, 3 cards and 5 sends give cards to the 3 longest trips only.
        var pairCount = Math.Min(orderedCards.Count, orderedCandidates.Count);

        var assignedCardId = new Dictionary<(long, long), int>();
        var assignedMult = new Dictionary<(long, long), double>();
        for (var i = 0; i < pairCount; i++)
        {
            var l = orderedCandidates[i];
            var key = (l.SourceVillageId, l.ArmyIndex);
            assignedCardId[key] = orderedCards[i].CardId;
            assignedMult[key] = orderedCards[i].Multiplier;
        }

        // Timeframe: contiguous prefix of the sends without a single-use card, capped
        // by how many launches fit inside the card's window.
        var remaining = orderedCandidates
            .Where(l => !assignedCardId.ContainsKey((l.SourceVillageId, l.ArmyIndex)))
            .ToList();
        // Only the highest-multiplier timeframe card is used, and any others stay unplayed.
        var timeframe = inventory.Timeframe
            .OrderByDescending(c => c.Multiplier)
            .ThenBy(c => c.CardId)
            .FirstOrDefault();
        var timeframeCoveredKeys = new HashSet<(long, long)>();
        var timeframeCardIds = new List<int>();
        if (timeframe is not null && remaining.Count > 0)
        {
            int windowCount;
            if (latencySec <= 0)
            {
                // With no latency every send can leave inside the window, so all remaining sends
                // are covered.
                windowCount = remaining.Count;
            }
            else
            {
                var windowSeconds = timeframe.Window.TotalSeconds;
                // A send at time zero plus one per latency step still falls inside the window. For
                // example, a 10 s window and 3 s latency give floor(3.33) + 1 = 4 covered sends.
                windowCount = (int)Math.Floor(windowSeconds / latencySec) + 1;
                if (windowCount < 1) windowCount = 1;
            }
            var take = Math.Min(windowCount, remaining.Count);
            for (var i = 0; i < take; i++)
            {
                var l = remaining[i];
                timeframeCoveredKeys.Add((l.SourceVillageId, l.ArmyIndex));
            }
            if (take > 0) timeframeCardIds.Add(timeframe.CardId);
        }

        // Per-launch effective multiplier for offset math. Mult fallback: 1 if neither a
        // single-use card nor a timeframe-covered slot.
        static double EffectiveMultiplier(LaunchCandidate l, Dictionary<(long, long), int> cardIds,
            Dictionary<(long, long), double> mults, TimeframeCard? tf, HashSet<(long, long)> tfKeys)
        {
            var key = (l.SourceVillageId, l.ArmyIndex);
            if (mults.TryGetValue(key, out var m)) return m;
            if (tf is not null && tfKeys.Contains(key)) return tf.Multiplier;
            return 1.0;
        }

        // The largest effective travel time becomes the common arrival target that every offset is
        // measured against.
        var maxEffectiveTravel = launches.Max(l => l.BaseTravel.TotalSeconds
            / EffectiveMultiplier(l, assignedCardId, assignedMult, timeframe, timeframeCoveredKeys));

        // Shotgun: all offsets zero. Otherwise slowest-first, with offsets clamped up to at
        // least one latency from the previous send so each launch has its own swing window.
        var byKey = new Dictionary<(long, long), double>();
        // In shotgun mode everything leaves at once, so the spread equals the longest effective
        // travel minus the shortest.
        if (mode == BombLaunchMode.Shotgun)
        {
            foreach (var l in launches)
                byKey[(l.SourceVillageId, l.ArmyIndex)] = 0.0;
        }
        else
        {
            // Sorting by ideal offset ascending makes the slowest effective trip leave first, at
            // offset 0, so the clamp below only pushes later sends back.
            var staggered = launches
                .OrderBy(l => maxEffectiveTravel - (l.BaseTravel.TotalSeconds
                    / EffectiveMultiplier(l, assignedCardId, assignedMult, timeframe, timeframeCoveredKeys)))
                .ThenBy(l => l.SourceVillageId)
                .ThenBy(l => l.ArmyIndex)
                .ToList();
            var prevOffset = double.NegativeInfinity;
            foreach (var l in staggered)
            {
                var eff = EffectiveMultiplier(l, assignedCardId, assignedMult, timeframe, timeframeCoveredKeys);
                // The offset is timed to land on maxEffectiveTravel. For example, with
                // maxEffectiveTravel 100 s, a 60 s trip under a 1.5 card takes 40 s, so it leaves at
                // 60 s and arrives at 100 s.
                var offset = maxEffectiveTravel - (l.BaseTravel.TotalSeconds / eff);
                // Keeps sends at least one latency apart. For example, with latency 2 s, a
                // previous offset of 10 s and a computed 11 s, the send moves to 12 s and lands 1
                // s late, which widens the spread.
                if (prevOffset != double.NegativeInfinity && offset < prevOffset + latencySec)
                    offset = prevOffset + latencySec;
                byKey[(l.SourceVillageId, l.ArmyIndex)] = offset;
                prevOffset = offset;
            }
        }

        var planned = new List<PlannedLaunch>(launches.Count);
        var firstArrivesAt = double.PositiveInfinity;
        var lastArrivesAt = double.NegativeInfinity;
        foreach (var l in launches)
        {
            var key = (l.SourceVillageId, l.ArmyIndex);
            int? cardId = assignedCardId.TryGetValue(key, out var cid) ? cid : null;
            var offset = byKey[key];
            planned.Add(new PlannedLaunch(l.SourceVillageId, l.ArmyIndex, cardId, TimeSpan.FromSeconds(offset)));
            var arrivalAt = offset + (l.BaseTravel.TotalSeconds
                / EffectiveMultiplier(l, assignedCardId, assignedMult, timeframe, timeframeCoveredKeys));
            if (arrivalAt < firstArrivesAt) firstArrivesAt = arrivalAt;
            if (arrivalAt > lastArrivesAt) lastArrivesAt = arrivalAt;
        }

        // Canonicalise output order to input order so callers can match planned[i] to
        // launches[i] without re-keying.
        var plannedByKey = planned.ToDictionary(p => (p.SourceVillageId, p.ArmyIndex));
        var ordered = launches.Select(l => plannedByKey[(l.SourceVillageId, l.ArmyIndex)]).ToList();

        // Arrivals are offset plus effective travel, so the clamping above shows up here as a
        // spread above zero.
        var spread = lastArrivesAt - firstArrivesAt;
        if (spread < 0) spread = 0;
        return new ShotgunPlan(timeframeCardIds, ordered, TimeSpan.FromSeconds(spread));
    }
}
