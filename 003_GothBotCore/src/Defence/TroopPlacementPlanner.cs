/*
 * Defines the shared placement types and trims a layout to the troops on hand. Build walks the
 * layout in its given order and keeps an order while that type's counter is positive, decrementing
 * the counter on each keep. Later entries of an exhausted type are dropped. Reinforcement orders
 * bypass the counters entirely.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Defence
{
    public readonly record struct PlacementOrder(
        byte X,
        byte Y,
        byte ElementType,
        bool AggressiveDefender,
        TroopSource Source);

    public sealed record PlacementPlan(IReadOnlyList<PlacementOrder> Orders);

    public readonly record struct TroopCounts(
        int Peasants,
        int Archers,
        int Pikemen,
        int Swordsmen,
        int Catapults,
        int Captains);

    public static class TroopPlacementPlanner
    {
        private const byte Peasant = 70;
        private const byte Swordsman = 71;
        private const byte Archer = 72;
        private const byte Pikeman = 73;
        private const byte Captain = 75;

        public static PlacementPlan Build(
            IReadOnlyList<PlacementOrder> layout,
            TroopCounts available,
            bool placeAllTroops)
        {
            if (layout == null || layout.Count == 0)
                return new PlacementPlan(Array.Empty<PlacementOrder>());

            // Counts are copied without clamping, so a zero or negative count drops every
            // own-garrison order of that type. Catapults is not read.
            int peasants = available.Peasants;
            int swordsmen = available.Swordsmen;
            int archers = available.Archers;
            int pikemen = available.Pikemen;
            int captains = available.Captains;

            var orders = new List<PlacementOrder>(layout.Count);
            foreach (var order in layout)
            {
                // A reinforcement order is kept as it is and uses up none of the own-troop counts.
                if (order.Source == TroopSource.Reinforcement)
                {
                    orders.Add(order);
                    continue;
                }
                switch (order.ElementType)
                {
                    case Peasant:
                        // continue moves to the next layout entry without adding anything, while
                        // break leaves the switch only after the order has been added.
                        if (peasants <= 0) continue;
                        peasants--;
                        orders.Add(order);
                        break;
                    case Swordsman:
                        if (swordsmen <= 0) continue;
                        swordsmen--;
                        orders.Add(order);
                        break;
                    case Archer:
                        if (archers <= 0) continue;
                        archers--;
                        orders.Add(order);
                        break;
                    case Pikeman:
                        if (pikemen <= 0) continue;
                        pikemen--;
                        orders.Add(order);
                        break;
                    case Captain:
                        if (captains <= 0) continue;
                        captains--;
                        orders.Add(order);
                        break;
                    default:
                        // Element types without a counter are kept whatever the counts are.
                        orders.Add(order);
                        break;
                }
            }

            return new PlacementPlan(orders);
        }
    }
}
