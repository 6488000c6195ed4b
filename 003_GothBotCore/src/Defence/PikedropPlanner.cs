/*
 * Trims a saved layout to the troops that can actually be supplied, placing tiles nearest the keep
 * first. Build sorts the layout, skips occupied tiles, and draws each entry's type from a
 * RemainingCounts pool for the own garrison, falling back to a second pool for reinforcements. The
 * pools shrink as orders are accepted, so closer tiles win when troops run short. Accepted orders
 * are copies tagged with their source, and entries that neither pool can supply are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Defence
{
    public sealed record PikedropPlan(IReadOnlyList<PlacementOrder> Orders);

    public sealed record CastlePosition(byte X, byte Y);

    public static class PikedropPlanner
    {
        private const byte Peasant = 70;
        private const byte Swordsman = 71;
        private const byte Archer = 72;
        private const byte Pikeman = 73;
        private const byte Captain = 75;

        public static PikedropPlan Build(
            IReadOnlyList<PlacementOrder> layout,
            TroopCounts ownAvailable,
            TroopCounts reinforcementAvailable,
            byte keepX,
            byte keepY,
            IReadOnlyCollection<CastlePosition> occupiedPositions = null)
        {
            if (layout == null || layout.Count == 0)
                return new PikedropPlan(Array.Empty<PlacementOrder>());

            var own = new RemainingCounts(ownAvailable);
            var reinforcements = new RemainingCounts(reinforcementAvailable);
            var orders = new List<PlacementOrder>(layout.Count);
            // A null collection counts as no occupied tiles. The HashSet relies on record value
            // equality, so a new CastlePosition with the same X and Y finds a match.
            var occupied = occupiedPositions == null
                ? new HashSet<CastlePosition>()
                : new HashSet<CastlePosition>(occupiedPositions);

            // Closest tiles come first, and ties go by row then column so the order is
            // deterministic. For example, with the keep at (50,50), (53,54) scores 9+16=25 and
            // (47,50) scores 9, so (47,50) is planned first.
            foreach (var item in layout
                .OrderBy(item => DistanceSquared(item.X, item.Y, keepX, keepY))
                .ThenBy(item => item.Y)
                .ThenBy(item => item.X))
            {
                if (occupied.Contains(new CastlePosition(item.X, item.Y)))
                    continue;

                if (own.TryTake(item.ElementType))
                {
                    var order = item with { Source = TroopSource.OwnGarrison };
                    orders.Add(order);
                }
                else if (reinforcements.TryTake(item.ElementType))
                {
                    var order = item with { Source = TroopSource.Reinforcement };
                    orders.Add(order);
                }
            }

            return new PikedropPlan(orders);
        }

        private static int DistanceSquared(byte x, byte y, byte keepX, byte keepY)
        {
            // Byte operands are promoted to int, so a tile left of or above the keep gives a
            // negative difference instead of wrapping, and squaring removes the sign.
            var dx = x - keepX;
            var dy = y - keepY;
            return dx * dx + dy * dy;
        }

        private sealed class RemainingCounts
        {
            private int _peasants;
            private int _archers;
            private int _pikemen;
            private int _swordsmen;
            private int _captains;

            internal RemainingCounts(TroopCounts counts)
            {
                // Negative counts are clamped to zero, and Catapults is not read here.
                _peasants = Math.Max(0, counts.Peasants);
                _archers = Math.Max(0, counts.Archers);
                _pikemen = Math.Max(0, counts.Pikemen);
                _swordsmen = Math.Max(0, counts.Swordsmen);
                _captains = Math.Max(0, counts.Captains);
            }

            internal bool TryTake(byte elementType)
            {
                switch (elementType)
                {
                    // The when guards send an exhausted type to default, which returns false just
                    // as an element type with no counter does.
                    case Peasant when _peasants > 0:
                        return Take(ref _peasants);
                    case Archer when _archers > 0:
                        return Take(ref _archers);
                    case Pikeman when _pikemen > 0:
                        return Take(ref _pikemen);
                    case Swordsman when _swordsmen > 0:
                        return Take(ref _swordsmen);
                    case Captain when _captains > 0:
                        return Take(ref _captains);
                    default:
                        return false;
                }
            }

            private static bool Take(ref int count)
            {
                count--;
                return true;
            }
        }
    }
}
