/*
 * Picks the villages the periodic refresh covers: the selected ids that also exist in the world,
 * in world order and without duplicates. When no world ids are known (null or empty), all distinct
 * selected ids are returned in their own order.
 */
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.VillageRefresh
{
    public static class VillageRefreshSelection
    {
        public static IReadOnlyList<int> ResolvePeriodicVillageIds(
            IEnumerable<int> worldVillageIds,
            IEnumerable<int> selectedVillageIds)
        {
            var selected = (selectedVillageIds ?? Enumerable.Empty<int>()).Distinct().ToList();
            var world = (worldVillageIds ?? Enumerable.Empty<int>()).Distinct().ToList();
            if (world.Count == 0) return selected;

            var selectedSet = new HashSet<int>(selected);
            return world.Where(selectedSet.Contains).ToList();
        }
    }
}
