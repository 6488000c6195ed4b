/*
 * Issues one refresh request per village id, either once at startup or on each periodic tick. A
 * periodic tick returns false without requesting anything when disabled. Requests follow list
 * order, including any duplicate ids.
 */
using System.Collections.Generic;

namespace GothBot.Core.VillageRefresh
{
    public static class VillageDownloadShell
    {
        public static void RunStartup(IReadOnlyList<int> villageIds, IVillageDownloadActions actions)
        {
            foreach (int villageId in villageIds)
            {
                actions.RequestRefresh(villageId);
            }
        }

        public static bool RunPeriodic(
            IReadOnlyList<int> villageIds,
            bool enabled,
            IVillageDownloadActions actions)
        {
            if (!enabled)
            {
                return false;
            }

            foreach (int villageId in villageIds)
            {
                actions.RequestRefresh(villageId);
            }

            return true;
        }
    }
}
