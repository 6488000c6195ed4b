/*
 * Pure AutoFarm guards plus the step that uses the region guard: an attack is sent through
 * IAutoFarmActions only when the same-type share clears the threshold. The under-attack guard
 * stands apart from that step.
 */
namespace GothBot.Core.AutoFarm
{
    /// <summary>
    /// AutoFarm's hunter filter excludes a sighting while it is under attack -- but only when
    /// the "ignore if under attack" setting is enabled. When the setting is off, the same
    /// sighting passes through and is eligible again.
    /// </summary>
    public static class AutoFarmHunterFilter
    {
        /// <summary>
        /// Skips only when both flags are true; with the setting off, an attacked village is never
        /// skipped.
        /// </summary>
        public static bool ShouldSkipHunterUnderAttack(bool ignoreCurrentAttacks, bool villageUnderAttack)
            => ignoreCurrentAttacks && villageUnderAttack;
    }

    /// <summary>
    /// The "Concentrate Target Set by Region" filter caps how many of the active
    /// AutoFarm regions a single source village is actually allowed to attack. The guard
    /// (`(sameTypeCount * 100) / totalCount > keepVillagePct`) is strictly greater-than,
    /// so a value sitting exactly at the configured threshold is *not* eligible.
    /// </summary>
    public static class AutoFarmRegionFilter
    {
        public static bool IsRegionConcentrationEligible(int sameTypeCount, int totalCount, double keepVillagePct)
        {
            // A zero or negative total is ineligible, which also avoids a division by zero.
            if (totalCount <= 0)
                return false;
            // Fractions are kept and the test is strict: 1 of 3 (33.3) passes a threshold of 33,
            // while 1 of 4 fails a threshold of 25.
            return ((double)sameTypeCount / totalCount) * 100.0 > keepVillagePct;
        }
    }

    /// <summary>
    /// AutoFarm's core decision step: wraps the side-effecting send call behind
    /// IAutoFarmActions so a consumer can assert on it directly. Exceptions from the
    /// send call propagate to the caller.
    /// </summary>
    public static class AutoFarmShell
    {
        public static bool Run(int fromVillageId, int toVillageId,
            int sameTypeCount, int totalCount, double keepVillagePct,
            IAutoFarmActions actions)
        {
            // True means LaunchAttack was called and returned normally.
            if (!AutoFarmRegionFilter.IsRegionConcentrationEligible(sameTypeCount, totalCount, keepVillagePct))
                return false;

            actions.LaunchAttack(fromVillageId, toVillageId);
            return true;
        }
    }
}
