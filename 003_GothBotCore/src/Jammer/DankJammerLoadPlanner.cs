/*
 * Checks a jammer setup for a positive target first and a positive army count second, and reports
 * only the first check that fails.
 */
namespace GothBot.Core.Jammer
{
    public static class DankJammerLoadPlanner
    {
        public static DankJammerLoadIssue Validate(int configuredTarget, int configuredArmyCount)
        {
            if (configuredTarget <= 0) return DankJammerLoadIssue.NoTarget;
            if (configuredArmyCount <= 0) return DankJammerLoadIssue.NoArmyCount;
            return DankJammerLoadIssue.None;
        }
    }
}
