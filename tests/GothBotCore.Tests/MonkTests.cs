/*
 * Tests for the interdict, radar, server-dispatch and monk-routing logic. Pure planners and
 * filters are checked by return value, while each "Shell" runner is given a recorder implementing
 * its actions interface, so the test can assert which calls it made, in what order and with what
 * counts. The recorders keep their lists across calls, so a shell that declines to act is shown by
 * an unchanged list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GothBot.Core.Interdict;
using GothBot.Core.Monk;
using GothBot.Core.Radar;
using Xunit;

namespace GothBotCore.Tests
{
    /// <summary>
    /// Records each action as text so tests can compare the exact call sequence; village ids are
    /// ignored and only counts are kept.
    /// </summary>
    sealed class InterdictRecorder : IInterdictActions
    {
        public readonly List<string> Calls = new();
        public void RecruitMonks(int villageId, int count) => Calls.Add("recruit " + count);
        public void SendInterdict(int villageId, int count) => Calls.Add("send " + count);
    }

    public class InterdictTests
    {
        static VillageInterdictState State(int home, int recruitable, bool faith = true) => new() { VillageId = 1, MonksAtHome = home, RecruitableNow = recruitable, FaithPointsOk = faith };

        [Fact]
        public void ShellRecruitsThenSends()
        {
            var rec = new InterdictRecorder();
            // Two monks are home and five are needed, so the shell recruits 5 − 2 = 3 before
            // sending all 5, in that order.
            InterdictShell.Run(State(2, 10), new InterdictConfig { NeededMonks = 5, AllowHireMonks = true }, rec);
            Assert.Equal(new[] { "recruit 3", "send 5" }, rec.Calls);
        }

        [Fact]
        public void PlanBranchesAndMonkCalculations()
        {
            var cfg = new InterdictConfig { NeededMonks = 5 };
            // Without faith points the plan skips even with 9 monks home. With faith it sends
            // exactly the 5 needed, not all 9.
            Assert.IsType<InterdictPlan.Skip>(InterdictPlanner.Plan(State(9, 0, faith: false), cfg));
            Assert.Equal(new InterdictPlan.Send(5), InterdictPlanner.Plan(State(9, 0), cfg));
            // With hiring left off, a village holding only 2 of the 5 monks sends the 2 it has,
            // and a village with none skips.
            Assert.Equal(new InterdictPlan.Send(2), InterdictPlanner.Plan(State(2, 10), cfg));
            Assert.IsType<InterdictPlan.Skip>(InterdictPlanner.Plan(State(0, 10), cfg));

            Assert.Equal(2, MonkRecruitCalc.AffordableToRecruit(3, 5, 10, 9, 9, 250, i => i * 25));
            Assert.Equal(0, MonkRecruitCalc.AffordableToRecruit(10, 5, 10, 9, 9, 1000, i => 1));
            Assert.True(MonkHireDecision.ShouldHire(true, true, 2, 5, 10));
            Assert.False(MonkHireDecision.ShouldHire(true, false, 2, 5, 10));
            Assert.False(MonkHireDecision.ShouldHire(true, true, 10, 15, 10));
        }
    }

    public class RadarTests
    {
        static RadarInterdictInput Input() => new() { IgnoreAttackMode = true, IsWarriorEvent = true, AttackType = 1, Warriors = 100, HoursUntilArrival = 1, OutgoingArmyCount = 1 };

        [Fact]
        public void ScanInterdictsOnlyWhenTheFilterPasses()
        {
            var rec = new InterdictRecorder();
            var state = new VillageInterdictState { VillageId = 1, MonksAtHome = 4, FaithPointsOk = true };
            var cfg = new InterdictConfig { NeededMonks = 3 };
            // With multi-attack ignoring on and two outgoing armies the filter fails, so Run
            // returns false and no action is recorded.
            Assert.False(RadarScanShell.Run(Input() with { IgnoreMultiAttack = true, OutgoingArmyCount = 2 }, state, cfg, rec));
            Assert.Empty(rec.Calls);
            // The filter passes, and with 4 monks home and 3 needed exactly 3 are sent.
            Assert.True(RadarScanShell.Run(Input(), state, cfg, rec));
            Assert.Equal(new[] { "send 3" }, rec.Calls);
        }

        [Fact]
        public void FilterExclusionsWarriorsAndArrival()
        {
            // When attack mode is not ignored, attack type 5 still leads to an interdict, but the
            // capture/raze-only option rejects it.
            Assert.True(RadarInterdictFilter.Evaluate(Input() with { IgnoreAttackMode = false, AttackType = 5 }).ShouldInterdict);
            Assert.False(RadarInterdictFilter.Evaluate(Input() with { InterdictOnlyCaptureRaze = true, AttackType = 5 }).ShouldInterdict);
            Assert.False(RadarInterdictFilter.Evaluate(Input() with { IgnoreMinWarriorsEnabled = true, Warriors = -1 }).ShouldInterdict);
            // An arrival 2.5 hours away is past the 2-hour threshold and is ignored. A threshold
            // of 0 lets even a 99-hour arrival through.
            Assert.False(RadarInterdictFilter.Evaluate(Input() with { IgnoreHoursBeforeArrivalEnabled = true, IgnoreHoursBeforeArrivalThreshold = 2, HoursUntilArrival = 2.5 }).ShouldInterdict);
            Assert.True(RadarInterdictFilter.Evaluate(Input() with { IgnoreHoursBeforeArrivalEnabled = true, IgnoreHoursBeforeArrivalThreshold = 0, HoursUntilArrival = 99 }).ShouldInterdict);

            // Village 4 and player 7 are both on their lists and the village reason is reported,
            // so the village check wins. An id of 0 is never matched even when 0 is listed.
            Assert.Equal(RadarInterdictExclusions.ReasonIgnoredVillage, RadarInterdictExclusions.Evaluate(4, 7, new[] { 4 }, new[] { 7 }).Reason);
            Assert.Equal(RadarInterdictExclusions.ReasonIgnoredPlayer, RadarInterdictExclusions.Evaluate(5, 7, new[] { 4 }, new[] { 7 }).Reason);
            Assert.False(RadarInterdictExclusions.Evaluate(0, 0, new[] { 0 }, new[] { 0 }).ShouldIgnore);

            // A known count is returned as is. Without one, the five counts give 5 here, and when
            // all are zero the result is -1, which the filter's minimum-warriors option rejects.
            Assert.Equal(12, RadarWarriorResolver.Resolve(12, 1, 1, 1, 1, 1));
            Assert.Equal(5, RadarWarriorResolver.Resolve(null, 1, 1, 1, 1, 1));
            Assert.Equal(-1, RadarWarriorResolver.Resolve(null, 0, 0, 0, 0, 0));
            // (9000 − 3600) / 3600 = 1.5 hours.
            Assert.Equal(1.5, RadarArrivalTime.HoursUntil(9000, 3600));
        }
    }

    public class ServerInterdictTests
    {
        /// <summary>
        /// Records the village ids for which a dispatch was carried out.
        /// </summary>
        sealed class Actions : IServerInterdictExecutionActions { public readonly List<int> Invoked = new(); public void InvokeVillageSelfID(int villageId) => Invoked.Add(villageId); }

        [Fact]
        public void DispatchesOnlyForObservedProtectedArmiesPassingTheFilter()
        {
            var a = new Actions();
            var input = new RadarInterdictInput();
            // Only the army found locally with the protection flag set and passing the filter
            // dispatches; the other three cases leave the recorder untouched, as the final
            // assertion shows.
            Assert.True(ServerInterdictReceiverShell.Run(LocalArmyLookupResult.FoundAt(3, input, true), 3, a).ShouldDispatch);
            var notFound = ServerInterdictReceiverShell.Run(LocalArmyLookupResult.NotFound(), 3, a);
            Assert.Equal((ServerInterdictReceiver.ReasonArmyNotFoundLocally, false), (notFound.SkipReason, notFound.IsSecurityDivergence));
            // An army found locally without the protected flag is reported as a security
            // divergence, which the not-found case is not.
            Assert.True(ServerInterdictReceiverShell.Run(LocalArmyLookupResult.FoundAt(3, input, false), 3, a).IsSecurityDivergence);
            Assert.False(ServerInterdictReceiverShell.Run(LocalArmyLookupResult.FoundAt(3, new RadarInterdictInput { IgnoreAttackMode = true, IgnoreMultiAttack = true, OutgoingArmyCount = 3 }, true), 3, a).ShouldDispatch);
            Assert.Equal(new[] { 3 }, a.Invoked);

            // Server interdict registration is disabled here, so no ids are returned even when
            // some are given. A null list gives an empty result rather than throwing.
            Assert.Empty(ServerInterdictRegistration.ResolveProtectedVillageIds(false, new[] { 1 }));
            Assert.Equal(new[] { 1, 2 }, ServerInterdictRegistration.ResolveProtectedVillageIds(true, new[] { 1, 2 }));
            Assert.Empty(ServerInterdictRegistration.ResolveProtectedVillageIds(true, null));
        }
    }

    public class AutoInterdictArbiterTests
    {
        [Fact]
        public void FirstPathWinsUntilTheClaimExpires()
        {
            var arbiter = new AutoInterdictPathArbiter();
            var t = new DateTime(2026, 1, 1);
            // The first path to claim village 7 holds it. A rival claim 29 seconds later fails and
            // names the holder, while at 30 seconds the claim has lapsed and passes to the new
            // path.
            Assert.Equal(new AutoInterdictPathClaim(true, "radar"), arbiter.TryClaim(7, "radar", t));
            Assert.Equal(new AutoInterdictPathClaim(false, "radar"), arbiter.TryClaim(7, "server", t.AddSeconds(29)));
            Assert.True(arbiter.TryClaim(7, "server", t.AddSeconds(30)).Acquired);
            // Village id 0 is out of range and a whitespace path name is rejected, each by
            // throwing.
            Assert.Throws<ArgumentOutOfRangeException>(() => arbiter.TryClaim(0, "x", t));
            Assert.Throws<ArgumentException>(() => arbiter.TryClaim(1, " ", t));
        }
    }

    public class MonkRouteTests
    {
        /// <summary>
        /// Records every send as a (from, to, count, command) tuple.
        /// </summary>
        sealed class Actions : IMonkRouteActions { public readonly List<(int, int, int, int)> Sent = new(); public void SendMonks(int fromId, int toId, int count, int commandId) => Sent.Add((fromId, toId, count, commandId)); }

        [Fact]
        public void RouteRangeCostAndSummary()
        {
            var a = new Actions();
            Assert.True(MonkRouteShell.Run(new MonkRouteInput { FromVillageId = 1, ToVillageId = 2, Count = 3, CommandId = 4, MonksAtHome = 3 }, a));
            // Four monks requested with only three home is refused before any send, so only the
            // first route appears in Sent.
            Assert.False(MonkRouteShell.Run(new MonkRouteInput { Count = 4, MonksAtHome = 3 }, a));
            Assert.Equal(new[] { (1, 2, 3, 4) }, a.Sent);

            var candidates = new[] { new MonkCandidate(1, 3, 4), new MonkCandidate(2, 6, 0), new MonkCandidate(3, 20, 20) };
            // For a range of 5 around the origin, the candidate at (3,4) is kept and the one at
            // (6,0) dropped. The "any" form keeps a candidate near either origin.
            Assert.Equal(new[] { 1 }, MonkRangeSelect.WithinRange(0, 0, 5, candidates));
            Assert.Equal(new[] { 1, 3 }, MonkRangeSelect.WithinRangeOfAny(new[] { (0, 0), (20, 21) }, 5, candidates));

            var costs = new MonkFaithCostTable { Interdiction = 10, Excommunication = 60 };
            // Command 5 maps to the excommunication cost of 60; an unmapped command yields null
            // rather than zero.
            Assert.Equal(60, MonkFaithCostCalc.PerMonkCost(5, costs));
            Assert.Null(MonkFaithCostCalc.PerMonkCost(6, costs));

            var coords = new Dictionary<int, (int X, int Y)> { [1] = (0, 0), [2] = (3, 4), [3] = (3, 0) };
            // Village 9 has no coordinates, so the lookup returns null for it.
            var summary = MonkRouteSummaryCalc.Compute(1, new[] { 2, 3, 9 }, 2, id => coords.TryGetValue(id, out var c) ? c : null);
            // All three waypoints count as legs. The two resolvable legs measure 5 and 4, and the
            // expected 18 equals their sum of 9 times the 2 passed in. The unresolved village 9 is
            // reported through the flag.
            Assert.Equal((3, 18.0, true), (summary.Legs, summary.TotalTravelSeconds, summary.HasUnresolvedWaypoint));
        }
    }
}
