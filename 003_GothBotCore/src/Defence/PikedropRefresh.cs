/*
 * Chooses the next pike drop step from village ownership, a pending callback and snapshot
 * freshness, checked in that priority order.
 */
using System;

namespace GothBot.Core.Defence
{
    public enum PikedropRefreshAction
    {
        Place,
        RequestRefresh,
        WaitForCallback,
        Stop
    }

    public static class PikedropRefreshPlanner
    {
        public const bool FlexiblePlacementEnabled = true;

        public static bool CanPlace(
            bool villageStillOwned,
            DateTime snapshotServerTime,
            DateTime requiredAfterImpact)
        {
            // Equal times count as fresh, so a snapshot stamped exactly at requiredAfterImpact
            // allows placement.
            return villageStillOwned
                && snapshotServerTime >= requiredAfterImpact;
        }

        public static PikedropRefreshAction Decide(
            bool villageStillOwned,
            bool callbackPending,
            DateTime snapshotServerTime,
            DateTime requiredAfterImpact)
        {
            // Losing the village overrides everything, including a pending callback.
            if (!villageStillOwned)
                return PikedropRefreshAction.Stop;
            if (callbackPending)
                return PikedropRefreshAction.WaitForCallback;
            return CanPlace(villageStillOwned, snapshotServerTime, requiredAfterImpact)
                ? PikedropRefreshAction.Place
                : PikedropRefreshAction.RequestRefresh;
        }
    }
}
