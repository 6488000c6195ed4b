/*
 * Computes how many monks can be hired now. The request is first clamped to ordination room, spare
 * workers and unit space, then monks are bought one at a time at each index's price until gold
 * runs out.
 */
using System;

namespace GothBot.Core.Interdict
{
    /// <summary>
    /// Pure helpers for monk recruitment (Ordination, monk capacity, cost).
    /// </summary>
    public static class MonkRecruitCalc
    {
        /// <summary>
        /// Count of monks that can be recruited right now, given caps, free workers,
        /// available unit space, and sequential monk gold cost. Does not exceed the
        /// number of monks that can be afforded in sequence (MonkCost(monksInVillage),
        /// then MonkCost(monksInVillage+1), …).
        /// </summary>
        public static int AffordableToRecruit(
            int monksInVillage,
            int requestedAdditional,
            int maxByOrdination,
            int spareWorkers,
            int unitSpaceForMonks,
            int gold,
            Func<int, int> monkCostAtIndex)
        {
            if (requestedAdditional <= 0)
                return 0;

            // Negative inputs clamp to zero, so an over-full village or a negative resource gives
            // 0 rather than a negative count.
            var roomToCap = Math.Max(0, maxByOrdination - monksInVillage);
            var cap = Math.Min(requestedAdditional, roomToCap);
            cap = Math.Min(cap, Math.Max(0, spareWorkers));
            cap = Math.Min(cap, Math.Max(0, unitSpaceForMonks));
            if (cap <= 0)
                return 0;

            var spent = 0;
            var n = 0;
            // Indices start at the current monk count, so each monk is priced by its position. The
            // loop stops at the first unaffordable monk; e.g. 3 monks, cap 2, costs 100 then 150
            // and 200 gold buys only 1.
            for (var i = monksInVillage; i < monksInVillage + cap; i++)
            {
                var c = monkCostAtIndex(i);
                if (spent + c > gold)
                    break;
                spent += c;
                n++;
            }

            return n;
        }
    }
}
