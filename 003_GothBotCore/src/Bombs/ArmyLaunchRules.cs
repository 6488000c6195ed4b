/*
 * Small rules for army launches: whether to dispatch against server time, whether a liege wave
 * refreshes villages or uses the loaded village map, when a failed launch may be retried, and when
 * captain timing applies. Each rule is a pure function of its arguments.
 */
using System;

namespace GothBot.Core.Bombs;

/// <summary>Schedules army departures from server/game clock rather than local machine time.</summary>
public static class BombLaunchDispatchPolicy
{
    /// <summary>
    /// The comparison is strict, so a launch time equal to or earlier than server time is
    /// dispatched only for an immediate departure.
    /// </summary>
    public static bool ShouldDispatch(DateTime launchTime, DateTime currentServerTime, bool isImmediateDeparture) =>
        isImmediateDeparture || launchTime > currentServerTime;

    // Liege waves already carry explicit source coordinates captured from
    // their receive page, so they skip refreshing all owned villages first.
    public static bool RequiresOwnedVillageRefresh(bool isLiegeSource) => !isLiegeSource;

    /// <summary>
    /// A liege source never uses the map, and an own source uses it only once the map is loaded.
    /// </summary>
    public static bool ShouldUseLoadedVillageMap(bool isLiegeSource, bool hasLoadedVillageMap) =>
        !isLiegeSource && hasLoadedVillageMap;
}

public static class BombLaunchRetryPolicy
{
    /// <summary>
    /// Retryable means attempts remain, the request did not time out, reached no
    /// successful launch result, reported no error code and left no visible army.
    /// Timed-out requests and visible armies are not retried, which prevents
    /// duplicate movement after latency.
    /// </summary>
    public static bool ShouldRetry(
        int attemptNumber,
        int maximumAttempts,
        bool responseTimedOut,
        bool responseSucceeded,
        int errorCode,
        bool armyIsVisible)
    {
        // An attempt number at or above the maximum stops retries: with a maximum of 3, attempts 1
        // and 2 may retry and attempt 3 may not.
        if (attemptNumber >= maximumAttempts || responseSucceeded || armyIsVisible)
            return false;

        // Any nonzero error code, negative values included, blocks a retry.
        return !responseTimedOut && errorCode == 0;
    }
}

/// <summary>Captain timing applies only to own formations with captains when army timing is not forced.</summary>
public static class CaptainTimingRules
{
    public static bool EffectiveIsCaptain(
        bool formationHasCaptains,
        bool isLiegeSource,
        bool forceArmyTiming) => formationHasCaptains && !isLiegeSource && !forceArmyTiming;
}
