/*
 * Tries a banquet at every level from startLevel to maxLevel for one village through
 * IBombBaseActions and counts the successes; a failed level does not stop later ones.
 */
namespace GothBot.Core.BombBase
{
    /// <summary>
    /// Iterates every level from StartLevel through MaxLevel and calls
    /// TryHoldBanquet at each, counting the levels for which it succeeds.
    /// </summary>
    public static class BombBaseShell
    {
        /// <summary>
        /// Tries to hold a banquet for every level in [startLevel, maxLevel]
        /// against the given source village.
        /// </summary>
        /// <returns>The number of levels TryHoldBanquet returned true for.</returns>
        public static int Run(int villageId, int startLevel, int maxLevel, IBombBaseActions actions)
        {
            int achieved = 0;
            // Both bounds are inclusive, so 2 to 4 makes three calls; a start above the maximum
            // makes none and returns 0.
            for (int level = startLevel; level <= maxLevel; level++)
            {
                if (actions.TryHoldBanquet(villageId, level))
                    achieved++;
            }
            return achieved;
        }
    }
}
