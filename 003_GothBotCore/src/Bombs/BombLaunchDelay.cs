/*
 * Gives the wait until launch, measured by game time, clamped to zero once the launch time has
 * passed.
 */
using System;

namespace GothBot.Core.Bombs;

public static class BombLaunchDelay
{
    public static TimeSpan Compute(DateTime launchTime, DateTime currentGameTime)
    {
        var delay = launchTime - currentGameTime;
        return delay > TimeSpan.Zero ? delay : TimeSpan.Zero;
    }
}
