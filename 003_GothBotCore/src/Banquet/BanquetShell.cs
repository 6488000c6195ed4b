/*
 * Plans slots with BanquetLevelPlanner and passes each qualifying slot, in planner order, to
 * PlayBanquet, returning how many were passed.
 */
namespace GothBot.Core.Banquet
{
    /// <summary>
    /// Iterates over the scheduler output, calling PlayBanquet for each slot whose resource
    /// count meets the given minimum.
    /// </summary>
    public static class BanquetShell
    {
        /// <summary>
        /// Computes the banquet slots from resourceLevels and activates each slot whose
        /// ResourceCount is at least minimumLevel.
        /// </summary>
        /// <returns>The number of slots activated.</returns>
        public static int Run(int villageId, int[] resourceLevels, int minimumLevel, IBanquetActions actions)
        {
            // An invalid resource array throws here, before any action is taken.
            var slots = BanquetLevelPlanner.Compute(resourceLevels);
            int activated = 0;

            foreach (var slot in slots)
            {
                // The minimum is compared with the slot's resource count, not its amount: with a
                // minimum of 3, slots of 4, 3 and 1 resources activate only the first two.
                if (slot.ResourceCount >= minimumLevel)
                {
                    actions.PlayBanquet(villageId, slot);
                    activated++;
                }
            }

            return activated;
        }
    }
}
