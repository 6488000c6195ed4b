/*
 * Turns an interval and a multiplier into a timer delay in milliseconds, clamped between the two
 * constants; a non-positive input gives the minimum.
 */
namespace GothBot.Core.Timing;

public static class ServiceInterval
{
    public const int MinimumMilliseconds = 1_000;
    public const int MaximumMilliseconds = 1_789_569_705;

    public static int ToMilliseconds(int interval, int multiplier)
    {
        if (interval <= 0 || multiplier <= 0) {
            return MinimumMilliseconds;
        }

        // Multiplying as long keeps the product from overflowing int before it is clamped.
        var product = (long)interval * multiplier;
        return product <= MaximumMilliseconds
            ? NormalizeMilliseconds((int)product)
            : MaximumMilliseconds;
    }

    public static int NormalizeMilliseconds(int milliseconds)
    {
        if (milliseconds < MinimumMilliseconds) {
            return MinimumMilliseconds;
        }

        return milliseconds <= MaximumMilliseconds
            ? milliseconds
            : MaximumMilliseconds;
    }
}
