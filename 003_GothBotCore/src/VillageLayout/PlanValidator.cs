/*
 * Runs three read-only checks over a plan's entries and returns the warnings in that order. The
 * checks are: no entry of the stockpile type, entries repeated with identical type and tile, and
 * tiles shared by different types. Tiles already reported as exact duplicates are skipped by the
 * third check, so each tile yields at most one kind of clash warning. A null or empty plan returns
 * an empty list, not a missing-stockpile warning.
 */
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.VillageLayout;

/// <summary>
/// One plan-health warning. Warnings never edit the plan.
/// </summary>
public sealed record PlanWarning(PlanWarningCode Code, string Message, int? TypeId = null);

/// <summary>
/// Pure health check over a plan's raw entries: a missing stockpile, the same
/// building recorded twice on one tile, and different buildings on one tile.
///
/// "Overlapping" is deliberately the narrow, decidable case — buildings placed
/// on the same tile — because the planner model exposes no footprint data.
/// </summary>
public static class PlanValidator
{
    public static IReadOnlyList<PlanWarning> Validate(IReadOnlyList<PlanEntry> plan)
    {
        var warnings = new List<PlanWarning>();
        if (plan == null || plan.Count == 0)
        {
            return warnings;
        }

        // Type id 2 is the stockpile.
        if (!plan.Any(e => e.TypeId == 2))
        {
            warnings.Add(new PlanWarning(
                PlanWarningCode.MissingStockpile,
                "Plan has no stockpile — the village cannot be built. Add a stockpile entry."));
        }

        // Exact same building at exactly the same tile, recorded twice. Done as a
        // separate pass so the message can name the clash (and its type).
        var exactDuplicateTiles = new HashSet<(int X, int Y)>();
        // The grouping key is the full (type, x, y) triple. Two type 5 entries at (3,3) give one
        // DuplicateEntry with TypeId 5, while one type 5 and one type 6 at (3,3) give nothing
        // here.
        foreach (var clash in plan
            .GroupBy(e => (e.TypeId, e.X, e.Y))
            .Where(g => g.Count() > 1))
        {
            warnings.Add(new PlanWarning(
                PlanWarningCode.DuplicateEntry,
                $"Duplicate entry — building type {clash.Key.TypeId} appears more than once at ({clash.Key.X}, {clash.Key.Y}).",
                clash.Key.TypeId));
            // Only the tile is recorded, so one exact duplicate silences the overlap check for
            // every other type on that tile.
            exactDuplicateTiles.Add((clash.Key.X, clash.Key.Y));
        }

        // Different types targeting the same tile.
        foreach (var clash in plan.GroupBy(e => (e.X, e.Y)))
        {
            if (exactDuplicateTiles.Contains(clash.Key))
            {
                continue;
            }

            // A tile needs at least two different type ids to warn. These warnings carry no TypeId
            // because several types are involved.
            if (clash.Select(e => e.TypeId).Distinct().Count() > 1)
            {
                warnings.Add(new PlanWarning(
                    PlanWarningCode.OverlappingFootprint,
                    $"Same-tile collision — multiple buildings target tile ({clash.Key.X}, {clash.Key.Y})."));
            }
        }

        return warnings;
    }
}
