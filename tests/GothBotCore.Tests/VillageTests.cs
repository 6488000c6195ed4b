/*
 * Tests for village layout building, plan checks, refresh planning and village download
 * scheduling. As in the other suites, planners are asserted by value, and shells are run against
 * recorders that log every action so the test can show which decisions lead to calls. The
 * refresh-mode tracker is stateful and is driven through a set sequence of requests and recorded
 * responses at fixed times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GothBot.Core.VillageLayout;
using GothBot.Core.VillageRefresh;
using Xunit;

namespace GothBotCore.Tests
{
    public class LayoutBuildTests
    {
        /// <summary>
        /// Logs every placement with its village, building type and coordinates.
        /// </summary>
        sealed class Recorder : ILayoutActions
        {
            public readonly List<(int, int, int, int)> Placed = new();
            public void PlaceBuilding(int villageId, int buildingType, int x, int y) => Placed.Add((villageId, buildingType, x, y));
        }

        static LayoutBuildingItem Item() => new() { BuildingType = 6, X = 3, Y = 4, IsAvailableInBuildMenu = true };

        [Fact]
        public void ShellPlacesOnlyWhenThePlannerSaysPlace()
        {
            var rec = new Recorder();
            // Both Place and PlaceDirectly call PlaceBuilding, while StopQueueFull, from error
            // code 3, does not, which is why exactly two identical placements are recorded.
            Assert.Equal(BuildingPlacementAction.Place, LayoutBuildingShell.Run(9, Item() with { PlacementCheckPassed = true }, false, rec));
            Assert.Equal(BuildingPlacementAction.PlaceDirectly, LayoutBuildingShell.Run(9, Item() with { IsAvailableInBuildMenu = false }, false, rec));
            Assert.Equal(BuildingPlacementAction.StopQueueFull, LayoutBuildingShell.Run(9, Item() with { ErrorCode = 3 }, false, rec));
            Assert.Equal(new[] { (9, 6, 3, 4), (9, 6, 3, 4) }, rec.Placed);
        }

        [Fact]
        public void PlacementDecisionsAndBootstrap()
        {
            // An occupied plan position counts as already present even after a passed placement
            // check.
            Assert.Equal(BuildingPlacementAction.AlreadyPresent, LayoutBuildingPlanner.DecidePlacement(Item() with { IsPlanPositionOccupied = true, PlacementCheckPassed = true }, false));
            Assert.Equal(BuildingPlacementAction.AlreadyPresent, LayoutBuildingPlanner.DecidePlacement(Item() with { IsAvailableInBuildMenu = false, IsAlreadyPresent = true }, false));
            // Error code 6 stops to wait for resources only when the second argument is true;
            // otherwise the item is skipped.
            Assert.Equal(BuildingPlacementAction.StopWaitResources, LayoutBuildingPlanner.DecidePlacement(Item() with { ErrorCode = 6 }, true));
            Assert.Equal(BuildingPlacementAction.Skip, LayoutBuildingPlanner.DecidePlacement(Item() with { ErrorCode = 6 }, false));
            Assert.True(LayoutBuildingPlanner.IsBootstrapComplete(new BootstrapState { WoodcutterInPlan = 2 }));
            Assert.False(LayoutBuildingPlanner.IsBootstrapComplete(new BootstrapState { WoodcutterInPlan = 4, WoodcutterCount = 3 }));
        }
    }

    public class LayoutPlanCheckTests
    {
        static PlanEntry E(int type, int x, int y) => new() { TypeId = type, X = x, Y = y };

        [Fact]
        public void StockpileFirstMovesAndPlanWarnings()
        {
            var plan = new List<PlanEntry> { E(6, 1, 1), E(2, 5, 5) };
            // Building type 2 is treated as the stockpile here: with none built, the planner
            // returns that entry first. Once type 2 is in the existing set it proceeds normally,
            // and a plan with no type-2 entry is blocked.
            Assert.Equal(plan[1], Assert.IsType<BuildOrderResult.PlaceStockpileFirst>(BuildOrderPlanner.FirstAction(plan, new HashSet<int>())).Entry);
            Assert.IsType<BuildOrderResult.ProceedNormally>(BuildOrderPlanner.FirstAction(plan, new HashSet<int> { 2 }));
            Assert.IsType<BuildOrderResult.BlockedMissingStockpile>(BuildOrderPlanner.FirstAction(new[] { E(6, 1, 1) }, new HashSet<int>()));

            // A move onto another entry's spot fails, while moving an entry onto its own position
            // succeeds. A null plan gives a failed result instead of throwing.
            Assert.True(PlacementValidator.ValidateMove(plan, plan[0], 2, 2).Ok);
            Assert.False(PlacementValidator.ValidateMove(plan, plan[0], 5, 5).Ok);
            Assert.True(PlacementValidator.ValidateMove(plan, plan[0], 1, 1).Ok);
            Assert.False(PlacementValidator.ValidateMove(null!, plan[0], 1, 1).Ok);

            // One warning of each kind appears, in this order: no type-2 entry, the repeated
            // (6,1,1) entry, and two types sharing (2,2). An empty plan produces no warnings at
            // all, not even the missing-stockpile one.
            var warnings = PlanValidator.Validate(new[] { E(6, 1, 1), E(6, 1, 1), E(7, 2, 2), E(8, 2, 2) });
            Assert.Equal(new[] { PlanWarningCode.MissingStockpile, PlanWarningCode.DuplicateEntry, PlanWarningCode.OverlappingFootprint }, warnings.Select(w => w.Code));
            Assert.Empty(PlanValidator.Validate(new PlanEntry[0]));
        }
    }

    public class VillageRefreshTests
    {
        sealed class Recorder : IVillageRefreshActions
        {
            public readonly List<string> Calls = new();
            public void FullBuild(int villageId) => Calls.Add("full " + villageId);
            public void NumbersOnly(int villageId) => Calls.Add("numbers " + villageId);
            public void DataOnly(int villageId) => Calls.Add("data " + villageId);
        }

        [Fact]
        public void ShellRunsThePlannedRefresh()
        {
            var rec = new Recorder();
            // Selected village view gives a full build, but numbers only once it has been
            // displayed. Castle view gives data only. View-only requests give a full build, or
            // data only when marked background.
            VillageRefreshShell.Run(1, new RefreshContext { IsSelected = true, View = VillageView.Village }, rec);
            VillageRefreshShell.Run(2, new RefreshContext { IsSelected = true, WasDisplayed = true, View = VillageView.Village }, rec);
            VillageRefreshShell.Run(3, new RefreshContext { IsSelected = true, View = VillageView.Castle }, rec);
            VillageRefreshShell.Run(4, new RefreshContext { ViewOnly = true }, rec);
            VillageRefreshShell.Run(5, new RefreshContext { ViewOnly = true, BackgroundViewOnly = true }, rec);
            Assert.Equal(new[] { "full 1", "numbers 2", "data 3", "full 4", "data 5" }, rec.Calls);
        }

        [Fact]
        public void RenderRulesTrackerAndBuildingPlanners()
        {
            Assert.True(VillageRenderStatePlanner.ShouldInvalidateForegroundRender(RefreshPlan.DataOnly, true, false));
            Assert.False(VillageRenderStatePlanner.ShouldImportBuildings(RefreshPlan.DataOnly));
            Assert.True(VillageRefreshPlanner.SuppressCastleRender(false, false, true));
            Assert.False(VillageRefreshPlanner.SuppressCastleRender(true, true, true, true));
            Assert.True(VillageRefreshPlanner.ShouldShowCastle(false, true, false));
            Assert.False(VillageRefreshPlanner.ShouldUseCachedVillage(true, true, true));
            var t = new DateTime(2026, 1, 1);
            Assert.True(VillageRefreshPlanner.IsCombatRefreshResponseCurrent(t, t, true, true));
            Assert.False(VillageRefreshPlanner.IsCombatRefreshResponseCurrent(t, t.AddSeconds(1), true, true));

            // The tracker remembers per-village state between calls, so the order of the requests
            // and recordings below matters.
            var tracker = new VillageRefreshModeTracker(TimeSpan.FromMinutes(10));
            Assert.True(tracker.ShouldRequestFull(1, t));
            // A response recorded with the second flag false does not satisfy the need for a full
            // refresh. With both flags true it does, until 10 minutes have passed: at 9 minutes no
            // full refresh is requested, at exactly 10 one is.
            tracker.RecordSuccessfulResponse(1, true, false, t);
            Assert.True(tracker.ShouldRequestFull(1, t));
            tracker.RecordSuccessfulResponse(1, true, true, t);
            Assert.False(tracker.ShouldRequestFull(1, t.AddMinutes(9)));
            Assert.True(tracker.ShouldRequestFull(1, t.AddMinutes(10)));
            // A zero interval is rejected when the tracker is built.
            Assert.Throws<ArgumentOutOfRangeException>(() => new VillageRefreshModeTracker(TimeSpan.Zero));

            Assert.True(BuildingDataOnlyPlanner.ShouldMarkComplete(3, t, t.AddDays(1), false));
            Assert.False(BuildingDataOnlyPlanner.ShouldMarkComplete(3, t, t, true));
            Assert.True(BuildingDataOnlyPlanner.ShouldMarkComplete(9, t, t, false));
            Assert.True(BuildingSpritePlanner.ShouldCreateWindmillAnimations(14, true));
            Assert.False(BuildingSpritePlanner.ShouldCreateWindmillAnimations(14, false));
        }
    }

    public class VillageDownloadTests
    {
        sealed class Recorder : IVillageDownloadActions
        {
            public readonly List<int> Requested = new();
            public void RequestRefresh(int villageId) => Requested.Add(villageId);
        }

        [Fact]
        public void StartupAndPeriodicRefreshOfSelectedVillages()
        {
            var rec = new Recorder();
            VillageDownloadShell.RunStartup(new[] { 1, 2 }, rec);
            // Keeps the order of the first list, drops repeats, and keeps only ids present in the
            // second list: 5 and 3 stay, 4 is dropped and the second 3 is removed.
            var periodic = VillageRefreshSelection.ResolvePeriodicVillageIds(new[] { 5, 3, 4, 3 }, new[] { 3, 5, 9 });
            Assert.Equal(new[] { 5, 3 }, periodic);
            // When the periodic flag is false nothing is requested and false is returned, so the
            // request log holds only startup 1, 2 and then periodic 5, 3.
            Assert.False(VillageDownloadShell.RunPeriodic(periodic, false, rec));
            Assert.True(VillageDownloadShell.RunPeriodic(periodic, true, rec));
            Assert.Equal(new[] { 1, 2, 5, 3 }, rec.Requested);
            // A null first list falls back to the second list, de-duplicated in its own order.
            Assert.Equal(new[] { 9, 3 }, VillageRefreshSelection.ResolvePeriodicVillageIds(null!, new[] { 9, 3, 9 }));
        }
    }

    public class CachedVillageLoadTests
    {
        [Fact]
        public void ReplaysLoadStepsInOrder()
        {
            var steps = new List<string>();
            // Each delegate records its name so the test can verify the replay order.
            var actions = new CachedVillageLoadActions
            {
                LoadVillageBuildingsGfx = () => steps.Add("gfx"),
                ReAddBuildingsToMap = () => steps.Add("buildings"),
                NotifyVillageDownloaded = () => steps.Add("notify"),
                ShowCastle = () => steps.Add("castle"),
            };
            VillageCachedLoadShell.Run(actions);
            // Graphics load before buildings are re-added, then the download notice, and the
            // castle is shown last. A null actions object throws.
            Assert.Equal(new[] { "gfx", "buildings", "notify", "castle" }, steps);
            Assert.Throws<ArgumentNullException>(() => VillageCachedLoadShell.Run(null!));
        }
    }
}
