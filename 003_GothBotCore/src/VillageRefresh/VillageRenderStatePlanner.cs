/*
 * Derives render follow-ups from a refresh plan. Buildings are imported only under FullBuild or
 * NumbersOnly, so DataOnly never touches the building set.
 */
namespace GothBot.Core.VillageRefresh
{
    public static class VillageRenderStatePlanner
    {
        /// <summary>
        /// DataOnly cannot draw buildings. If a not-yet-rendered village receives a full snapshot,
        /// the foreground client needs its render invalidated so the next show performs FullBuild.
        /// </summary>
        public static bool ShouldInvalidateForegroundRender(
            RefreshPlan plan,
            bool fullUpdate,
            bool wasDisplayed) =>
            plan == RefreshPlan.DataOnly && fullUpdate && !wasDisplayed;

        public static bool ShouldImportBuildings(RefreshPlan plan) =>
            plan == RefreshPlan.FullBuild || plan == RefreshPlan.NumbersOnly;
    }
}
