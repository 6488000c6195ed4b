/*
 * Chooses how much work a village refresh does, and when castle rendering is shown, suppressed or
 * refreshed immediately. All rules are stateless boolean checks over selection, view and load
 * flags. The plan produced here drives VillageRefreshShell and VillageRenderStatePlanner.
 */
using System;

namespace GothBot.Core.VillageRefresh
{
    public sealed class RefreshContext
    {
        public bool IsSelected { get; set; }
        public bool WasDisplayed { get; set; }
        public VillageView View { get; set; }
        public bool ViewOnly { get; set; }
        public bool BackgroundViewOnly { get; set; }
    }

    /// <summary>
    /// Plan returns FullBuild for a foreground view-only refresh. For the selected village on the
    /// village view it returns NumbersOnly if already displayed and FullBuild if not. Every other
    /// case, including a background view-only refresh, is DataOnly.
    /// </summary>
    public static class VillageRefreshPlanner
    {
        /// <summary>Plans a village refresh.</summary>
        public static RefreshPlan Plan(RefreshContext c) =>
            c.ViewOnly && !c.BackgroundViewOnly
                ? RefreshPlan.FullBuild
                : c.IsSelected
                    ? (c.View == VillageView.Village ? (c.WasDisplayed ? RefreshPlan.NumbersOnly : RefreshPlan.FullBuild) : RefreshPlan.DataOnly)
                    : RefreshPlan.DataOnly;

        /// <summary>
        /// For the selected village, rendering is suppressed only when its castle is loaded, it is
        /// on castle view and no refresh is required; an unselected village on castle view is
        /// always suppressed.
        /// </summary>
        public static bool SuppressCastleRender(bool isSelected, bool castleWasLoaded, bool onCastleView,
            bool requiresRefresh = false) =>
            (isSelected && castleWasLoaded && onCastleView && !requiresRefresh) || (!isSelected && onCastleView);

        /// <summary>
        /// Shows the castle when a build display is requested, when the selected village's castle
        /// is not loaded yet, or when the selected village on castle view requires a refresh.
        /// </summary>
        public static bool ShouldShowCastle(bool buildDisplay, bool isSelected, bool castleWasLoaded,
            bool onCastleView = false, bool requiresRefresh = false) =>
            buildDisplay || (isSelected && !castleWasLoaded) || (onCastleView && isSelected && requiresRefresh);

        public static bool ShouldRequestImmediateCastleRefresh(bool isSelected, bool onCastleView) =>
            isSelected && onCastleView;

        public static bool ShouldUseCachedVillage(bool wasDisplayed, bool cacheFresh, bool castleRequiresRefresh) =>
            wasDisplayed && cacheFresh && !castleRequiresRefresh;

        /// <summary>
        /// A response counts only if it is a full update with castle elements and its server time
        /// is at or after the combat time; equal times pass.
        /// </summary>
        public static bool IsCombatRefreshResponseCurrent(DateTime responseServerTime,
            DateTime combatServerTime, bool fullUpdate, bool hasCastleElements) =>
            fullUpdate && hasCastleElements && responseServerTime >= combatServerTime;
    }
}
