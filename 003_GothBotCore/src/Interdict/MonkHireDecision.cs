/*
 * Gates an auto-hire on settings, alert state and monk counts, returning false at the first unmet
 * condition.
 */
namespace GothBot.Core.Interdict
{
    /// <summary>Decides whether a monk-village auto-hire must run.</summary>
    public static class MonkHireDecision
    {
        /// <summary>
        /// True only when auto-hire is on, the attack alert is active,
        /// and monks available is below the requirement.
        /// </summary>
        public static bool ShouldHire(
            bool autoHireEnabled, bool alertActive, int monksAvailable, int monksNeeded, int monkCap)
        {
            if (!autoHireEnabled)
                return false;
            if (!alertActive)
                return false;
            if (monksAvailable >= monksNeeded)
                return false;
            // A village at or above its monk cap is never hired for, even when it is short; e.g. 5
            // available, 8 needed and cap 5 gives false.
            if (monksAvailable >= monkCap)
                return false;
            return true;
        }
    }
}
