/*
 * Fills candidate tiles with pikemen, nearest to the keep first, until troops or capacity run out.
 * Vacated slots, pit tiles and empty grid candidates are merged and deduplicated. Each tile then
 * gets one own-garrison pikeman while any remain, and a reinforcement pikeman after that. Every
 * order is marked as an aggressive defender.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Defence
{
    public sealed record ExpansionPlan(IReadOnlyList<PlacementOrder> Orders);

    public static class PikeExpansionPlanner
    {
        private const byte Pikeman = 73;

        public static ExpansionPlan Build(
            IReadOnlyList<(byte X, byte Y)> vacatedSlots,
            IReadOnlyList<(byte X, byte Y)> pitTiles,
            IReadOnlyList<(byte X, byte Y)> emptyGridCandidates,
            int ownPikemenAvailable,
            int reinforcementPikemenAvailable,
            int remainingCapacity,
            byte keepX,
            byte keepY)
        {
            var ownRemaining = Math.Max(0, ownPikemenAvailable);
            var reinforcementRemaining = Math.Max(0, reinforcementPikemenAvailable);
            var capacity = Math.Max(0, remainingCapacity);
            // Negative inputs are clamped to zero. With no capacity or no pikemen at all, the plan
            // is empty before any candidate list is read.
            if (capacity == 0 || (ownRemaining == 0 && reinforcementRemaining == 0))
                return new ExpansionPlan(Array.Empty<PlacementOrder>());

            var candidates = new List<(byte X, byte Y)>(
                vacatedSlots.Count + pitTiles.Count + emptyGridCandidates.Count);
            candidates.AddRange(vacatedSlots);
            candidates.AddRange(pitTiles);
            candidates.AddRange(emptyGridCandidates);
            var orders = new List<PlacementOrder>();

            // Distinct uses tuple value equality, so a tile listed in more than one source is
            // considered once. Ordering is by squared distance, then Y, then X.
            foreach (var candidate in candidates.Distinct()
                .OrderBy(c => DistanceSquared(c.X, c.Y, keepX, keepY))
                .ThenBy(c => c.Y)
                .ThenBy(c => c.X))
            {
                // Capacity caps the total across both pools. With 3 own, 5 reinforcement and
                // capacity 4, the plan is 3 own orders and then 1 reinforcement order.
                if (capacity <= 0)
                    break;
                if (ownRemaining > 0)
                {
                    orders.Add(new PlacementOrder(
                        candidate.X, candidate.Y, Pikeman, true,
                        TroopSource.OwnGarrison));
                    ownRemaining--;
                    capacity--;
                }
                else if (reinforcementRemaining > 0)
                {
                    orders.Add(new PlacementOrder(
                        candidate.X, candidate.Y, Pikeman, true,
                        TroopSource.Reinforcement));
                    reinforcementRemaining--;
                    capacity--;
                }
                else
                {
                    // With both pools empty, no later tile can be filled, so the loop ends.
                    break;
                }
            }

            return new ExpansionPlan(orders);
        }

        private static int DistanceSquared(
            byte x, byte y, byte keepX, byte keepY)
        {
            var dx = x - keepX;
            var dy = y - keepY;
            return dx * dx + dy * dy;
        }
    }
}
