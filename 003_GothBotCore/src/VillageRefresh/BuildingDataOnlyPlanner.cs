/*
 * Decides whether a building counts as complete during a data-only refresh. Types 2 and 3 always
 * count as complete, other types once server time reaches their completion time. A building being
 * deleted never counts.
 */
using System;

namespace GothBot.Core.VillageRefresh
{
    public static class BuildingDataOnlyPlanner
    {
        public static bool ForceCompleteForResourceLookup(int buildingType) =>
            buildingType == 2 ||
            buildingType == 3;

        public static bool IsServerComplete(DateTime serverTime, DateTime completionTime, bool deleting) =>
            !deleting && serverTime.CompareTo(completionTime) >= 0;

        public static bool ShouldMarkComplete(int buildingType, DateTime serverTime, DateTime completionTime, bool deleting)
        {
            if (deleting)
            {
                return false;
            }

            return ForceCompleteForResourceLookup(buildingType) ||
                IsServerComplete(serverTime, completionTime, deleting);
        }
    }
}
