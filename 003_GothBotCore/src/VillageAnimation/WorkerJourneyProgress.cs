/*
 * Guards worker travel progress values before they drive animation. One check reports whether
 * finite progress has reached 1, and another maps NaN, infinite or negative progress to 0. A third
 * tells whether the travel seconds, alone or scaled by the normalized progress, pass a fixed
 * ceiling; non-finite or negative travel time counts as overflowing.
 */
namespace GothBot.Core.VillageAnimation;

/// <summary>
/// Keeps worker journey animation math in one place and pins its edge cases: a
/// journey already past arrival must not be animated at all, and durations too
/// large for one DateTimeOffset add are detected before they are applied.
/// </summary>
public static class WorkerJourneyProgress
{
    /// <summary>
    /// Ceiling in seconds, shared by both overflow comparisons below.
    /// </summary>
    private const double MaxDateOffsetSeconds = 6e10;

    public static bool HasAlreadyArrived(double progress)
    {
        return !double.IsNaN(progress) &&
               !double.IsInfinity(progress) &&
               progress >= 1d;
    }

    /// <summary>
    /// Values above 1 pass through unchanged: 2.5 stays 2.5, while -0.3 becomes 0.
    /// </summary>
    public static double NormalizeForDateOffset(double progress)
    {
        if (double.IsNaN(progress) || double.IsInfinity(progress) || progress < 0d)
        {
            return 0d;
        }

        return progress;
    }

    public static bool DateOffsetWouldOverflow(double progress, double travelSeconds)
    {
        progress = NormalizeForDateOffset(progress);
        if (double.IsNaN(travelSeconds) ||
            double.IsInfinity(travelSeconds) ||
            travelSeconds < 0d)
        {
            return true;
        }

        return travelSeconds > MaxDateOffsetSeconds ||
               travelSeconds * progress > MaxDateOffsetSeconds;
    }
}
