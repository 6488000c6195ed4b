/*
 * Unit tests that call GothBot.Core's planning and rule helpers directly with hand-picked inputs
 * and check exact results. They cover bomb launch scheduling (shotgun planning, jitter, backward
 * scheduling, gap enforcement), coordinated session payloads and schedule parsing, websocket
 * command routing, and scheduled start times. Other areas are speed card reconciliation and
 * ordering, formation limits, dispatch and retry rules, a pending response registry, slot status,
 * attack types, formation files, fast action checks, and jammer planning. Apart from static
 * read-only fixtures, each test builds its own inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GothBot.Core.Bombs;
using GothBot.Core.Defence;
using GothBot.Core.FastActions;
using GothBot.Core.Jammer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GothBotCore.Tests
{
    public class ShotgunPlannerTests
    {
        /// <summary>
        /// Two candidates with travel times of 100 s and 60 s, used by the first two tests.
        /// </summary>
        static readonly LaunchCandidate Long = new(1, 0, TimeSpan.FromSeconds(100));
        static readonly LaunchCandidate Short = new(2, 0, TimeSpan.FromSeconds(60));

        [Fact]
        public void NormalPlanLandsTogetherWithCardOnLongestTrip()
        {
            // One single-use card, id 77, with multiplier 2.0.
            var inv = new CardInventory(new[] { new SingleUseCard(77, 2.0) }, Array.Empty<TimeframeCard>());
            var plan = ShotgunPlanner.Plan(new[] { Short, Long }, inv, TimeSpan.Zero);
            // Long trip takes the card: 50 s; the short one 60 s leaves first, the carded one 10 s later.
            Assert.Equal(new int?[] { null, 77 }, plan.Launches.Select(l => l.SingleUseCardId));
            // With the card, the long trip takes 100 / 2 = 50 s; the short one takes 60 s. To land
            // together at 60 s the short trip leaves at 0 and the carded one at 60 − 50 = 10.
            // Launches are listed in leaving order.
            Assert.Equal(new[] { 0.0, 10.0 }, plan.Launches.Select(l => l.LaunchOffset.TotalSeconds));
            // Both arrive at 60 s, so the expected spread is zero.
            Assert.Equal(TimeSpan.Zero, plan.ExpectedSpread);
        }

        [Fact]
        public void ShotgunModeLeavesAtOnceAndSpreadIsTravelDifference()
        {
            var plan = ShotgunPlanner.Plan(new[] { Long, Short }, new CardInventory(new SingleUseCard[0], new TimeframeCard[0]),
                TimeSpan.FromSeconds(1), BombLaunchMode.Shotgun);
            // In shotgun mode every launch has offset zero, even with 1 s of latency.
            Assert.All(plan.Launches, l => Assert.Equal(TimeSpan.Zero, l.LaunchOffset));
            // Spread is the longest trip minus the shortest: 100 − 60 = 40 s.
            Assert.Equal(40, plan.ExpectedSpread.TotalSeconds);
        }

        [Fact]
        public void TimeframeCardCoversOnlyWhatFitsItsWindowAndLatencySpacesSends()
        {
            var c = Enumerable.Range(1, 6).Select(i => new LaunchCandidate(i, 0, TimeSpan.FromSeconds(100))).ToList();
            // Two timeframe cards: id 5 (×2.0, 10 s window) and id 6 (×1.5, 60 s window). Only
            // card 5 is expected to be played first.
            var inv = new CardInventory(new SingleUseCard[0], new[] { new TimeframeCard(5, 2.0, TimeSpan.FromSeconds(10)), new TimeframeCard(6, 1.5, TimeSpan.FromSeconds(60)) });
            var plan = ShotgunPlanner.Plan(c, inv, TimeSpan.FromSeconds(3));
            Assert.Equal(new[] { 5 }, plan.TimeframeCardsToPlayFirstIds);
            // 4 sends fit a 10 s window at 3 s latency; the other two travel at full time and leave first.
            Assert.Equal(new[] { 0.0, 3.0 }, plan.Launches.Skip(4).Select(l => l.LaunchOffset.TotalSeconds));
            var offsets = plan.Launches.Select(l => l.LaunchOffset.TotalSeconds).OrderBy(x => x).ToList();
            // Every pair of neighbouring sorted offsets must be at least 3 s apart; the 1e-9
            // allows for floating-point rounding.
            Assert.True(offsets.Zip(offsets.Skip(1)).All(p => p.Second - p.First >= 3 - 1e-9));
        }

        [Fact]
        public void EmptyAndNullInputs()
        {
            var inv = new CardInventory(new SingleUseCard[0], new TimeframeCard[0]);
            // No candidates give an empty plan, while a null candidate list throws.
            Assert.Empty(ShotgunPlanner.Plan(new LaunchCandidate[0], inv, TimeSpan.Zero).Launches);
            Assert.Throws<ArgumentNullException>(() => ShotgunPlanner.Plan(null!, inv, TimeSpan.Zero));
        }
    }

    public class ShotgunSpacingTests
    {
        [Fact]
        public void JitterSpacesEvenlyAndPreviewRanksArrivals()
        {
            // Three offsets at 1.5 s spacing are 0, 1.5 and 3. A negative count, or zero spacing,
            // throws `ArgumentOutOfRangeException`.
            Assert.Equal(new[] { 0, 1.5, 3 }, ShotgunJitter.ComputeOffsetsSeconds(3, 1.5));
            Assert.Equal(new[] { 1, 0, 2 }, ShotgunArrivalPreview.ArrivalRanks(new[] { 10, 8.5, 9 }));
        }

        [Fact]
        public void BadArgumentsAndTies()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => ShotgunJitter.ComputeOffsetsSeconds(-1));
            Assert.Throws<ArgumentOutOfRangeException>(() => ShotgunJitter.ComputeOffsetsSeconds(2, 0));
            Assert.Equal(new[] { 0, 1 }, ShotgunArrivalPreview.ArrivalRanks(new[] { 5.0, 4.0 }));
            // A null input yields an empty result rather than an exception.
            Assert.Empty(ShotgunArrivalPreview.ArrivalRanks(null!));
        }
    }

    public class NormalBombLaunchTests
    {
        static readonly DateTime Now = new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void LaunchesScheduledBackwardFromAnchor()
        {
            // Launch times are scheduled backward from one landing anchor: Now + lead 5 + longest
            // trip 100 = Now+105. Each launch is anchor + arrival offset − travel: 105 + 0 − 100 =
            // 5 and 105 + 10 − 60 = 55.
            var times = NormalBombLaunchPlanner.ComputeLaunchTimes(Now, new[] { 100.0, 60.0 }, new[] { 0.0, 10.0 }, 5);
            Assert.Equal(new[] { Now.AddSeconds(5), Now.AddSeconds(55) }, times);
        }

        [Fact]
        public void ArrivalOffsetsAndGapsClampNegatives()
        {
            // Negative inputs are clamped to 0 first, then offsets are taken relative to the
            // largest value (12): −3→0−12 = −12, 5−12 = −7, 12−12 = 0.
            Assert.Equal(new[] { -12.0, -7, 0 }, NormalArrivalPlanner.ComputeOffsets(new[] { -3.0, 5, 12 }));
            // Gaps are differences from the previous value, clamped at zero: 0, 5−0 = 5, 3−5 = −2
            // → 0.
            Assert.Equal(new[] { 0.0, 5, 0 }, NormalArrivalPlanner.ToIncrementalGaps(new[] { 0.0, 5, 3 }));
            // A negative lead of −5 acts as zero: the launch is at Now, so launch + 100 s equals
            // Now + 100 s.
            Assert.Equal(Now.AddSeconds(100), NormalBombLaunchPlanner.ComputeLaunchTimes(Now, new[] { 100.0 }, new[] { 0.0 }, -5)[0].AddSeconds(100));
            // Travel and offset arrays of different lengths throw `ArgumentException`.
            Assert.Throws<ArgumentException>(() => NormalBombLaunchPlanner.ComputeLaunchTimes(Now, new[] { 1.0 }, new double[0], 0));
        }
    }

    public class LaunchGapEnforcerTests
    {
        [Fact]
        public void PushesLaterLaunchesKeepingInputOrder()
        {
            var t0 = new DateTime(2026, 1, 1);
            var result = LaunchGapEnforcer.Apply(new[] { t0.AddSeconds(5), t0, t0.AddSeconds(0.5) }, 2);
            // Sorted by time, the launches are 0, 0.5 and 5. The 0.5 launch is pushed to 0 + 2 =
            // 2, and 5 is already at least 2 s past that. Results come back in the input order,
            // not the sorted order.
            Assert.Equal(new[] { t0.AddSeconds(5), t0, t0.AddSeconds(2) }, result);
        }

        [Fact]
        public void CascadesAndRejectsNegativeGap()
        {
            var t0 = new DateTime(2026, 1, 1);
            // Three equal times cascade: each push is measured from the previously adjusted time,
            // giving 0, 2 and 4.
            Assert.Equal(new[] { t0, t0.AddSeconds(2), t0.AddSeconds(4) }, LaunchGapEnforcer.Apply(new[] { t0, t0, t0 }, 2));
            // Empty input returns empty even with a negative gap; the gap is rejected only when
            // there is at least one time.
            Assert.Empty(LaunchGapEnforcer.Apply(new DateTime[0], -1));
            Assert.Throws<ArgumentOutOfRangeException>(() => LaunchGapEnforcer.Apply(new[] { t0 }, -1));
        }
    }

    public class CoordBombSessionPayloadTests
    {
        /// <summary>
        /// A sample contribution with 90 s travel, a −4 s delay and one timeframe card (id 3, ×2,
        /// 10 s window).
        /// </summary>
        static CoordBombContribution Contribution(int id) => new() { SourceVillageId = id, BaseTravelSeconds = 90, DelayAfterPreviousSeconds = -4, AvailableTimeframeCards = { new CoordBombTimeframeCard { Id = 3, Multiplier = 2, WindowSeconds = 10 } } };

        [Fact]
        public void CreatePayloadAndScheduleRoundTrip()
        {
            var start = new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc);
            // The landing time is null and a start time is given, with the mode in upper case; the
            // payload is expected to store the mode in lower case.
            var p = CoordBombSessionPayloads.BuildCreateSessionPayload(42, "Keep", null, start, "SHOTGUN", Contribution(7));
            Assert.Equal("shotgun", (string)p["launchMode"]!);
            // The start time is written in round-trip ("O") format with the trailing Z of UTC.
            Assert.Equal("2026-03-01T10:00:00.0000000Z", (string)p["scheduledStartUtc"]!);
            Assert.Null(p["landAtUtc"]);
            // The −4 s delay appears as 0.0 in the payload, so negative delays are clamped.
            Assert.Equal(0.0, (double)p["contributions"]!["delayAfterPreviousSeconds"]!);
            Assert.Equal(3, (int)p["contributions"]!["availableTimeframeCards"]![0]!["id"]!);

            // 5000000000 is larger than an int can hold, so armyIndex must come through as a long.
            // The row's timeframeCardId appears as `EffectiveCardId`.
            var schedule = JArray.Parse("[{\"launchAtUtc\":\"2026-03-01T10:00:05Z\",\"sourceVillageId\":7,\"armyIndex\":5000000000,\"timeframeCardId\":3}]");
            var launch = Assert.Single(CoordBombSessionPayloads.ParseServerSchedule(schedule));
            Assert.Equal(5000000000L, launch.ArmyIndex);
            Assert.Equal(3, launch.EffectiveCardId);
        }

        [Fact]
        public void ExactlyOneTimingFieldAndParticipantShapes()
        {
            // With neither timing value given, `landAtUtc` is still filled, and the unknown mode
            // "odd" falls back to "normal". When a participant list is passed, only
            // `contributionsList` (2 entries) is written and `contributions` is left out.
            var p = CoordBombSessionPayloads.BuildCreateSessionPayload(1, null!, null, null, "odd", Contribution(1), new List<CoordBombContribution> { Contribution(2), Contribution(3) });
            Assert.NotNull(p["landAtUtc"]);
            Assert.Null(p["scheduledStartUtc"]);
            Assert.Equal("normal", (string)p["launchMode"]!);
            Assert.Null(p["contributions"]);
            Assert.Equal(2, ((JArray)p["contributionsList"]!).Count);
            // Passing both a landing time and a start time throws, so a session carries exactly
            // one timing field.
            Assert.Throws<ArgumentException>(() => CoordBombSessionPayloads.BuildCreateSessionPayload(1, "", DateTime.UtcNow, DateTime.UtcNow));
            // A join with an empty list omits `contributionsList`; a single contribution goes
            // under `contributions`.
            Assert.Null(CoordBombSessionPayloads.BuildJoinPayload(1, new List<CoordBombContribution>())["contributionsList"]);
            Assert.NotNull(CoordBombSessionPayloads.BuildJoinPayload(1, Contribution(1))["contributions"]);
        }

        [Fact]
        public void ScheduleParserDropsRowsWithoutTimeOrVillageAndBadRows()
        {
            var rows = JArray.Parse("[{\"sourceVillageId\":1},{\"launchAtUtc\":\"2026-03-01T10:00:05Z\"},{\"launchAtUtc\":\"x\",\"sourceVillageId\":2},{\"launchAtUtc\":\"2026-03-01T10:00:05Z\",\"sourceVillageId\":3}]");
            // Rows missing a time or a village, or with an unparsable time, are dropped, leaving
            // only village 3.
            Assert.Equal(new[] { 3 }, CoordBombSessionPayloads.ParseServerSchedule(rows).Select(l => l.SourceVillageId));
            // A JSON object instead of an array gives an empty schedule.
            Assert.Empty(CoordBombSessionPayloads.ParseServerSchedule(new JObject()));
            // An empty participant set does not count as all ready, and a single false is enough
            // to fail.
            Assert.False(CoordBombSessionPayloads.AllParticipantsReady(new bool[0]));
            Assert.False(CoordBombSessionPayloads.AllParticipantsReady(new[] { true, false }));
        }
    }

    public class CoordBombWsRouterTests
    {
        [Fact]
        public void ResolvesNamesCaseInsensitivelyAndUnknownToNone()
        {
            Assert.Equal(CoordBombWsCommandKind.Arm, CoordBombWsRouter.Resolve("coordbombarm"));
            Assert.Equal(CoordBombWsCommandKind.Schedule, CoordBombWsRouter.Resolve("CoordBombSchedule"));
            // Name matching ignores case. "CoordBombLaunch" is not a routed command and resolves
            // to `None`, as does null.
            Assert.Equal(CoordBombWsCommandKind.None, CoordBombWsRouter.Resolve("CoordBombLaunch"));
            Assert.Equal(CoordBombWsCommandKind.None, CoordBombWsRouter.Resolve(null!));
            Assert.True(CoordBombWsRouter.IsCoordBombCommand("COORDBOMBABORT"));
            Assert.False(CoordBombWsRouter.IsCoordBombCommand(""));
        }
    }

    public class ScheduledStartTranslationTests
    {
        static readonly DateTime Now = new DateTime(2026, 3, 1, 23, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void TZeroAndRetentionWindows()
        {
            // With the two pairs (100, 130) and (50, 60), the expected T-zero is Now + 30 s, which
            // equals the larger difference, 130 − 100.
            Assert.Equal(Now.AddSeconds(30), ScheduledStartTranslation.DeriveTZeroUtc(Now, new[] { (100.0, 130.0), (50.0, 60.0) }));
            // A start 10 s ahead leaves a 13 s window. A start 10 s in the past still gives a
            // retention of 3 s.
            Assert.Equal(TimeSpan.FromSeconds(13), ScheduledStartTranslation.RemainingLaunchWindow(Now, Now.AddSeconds(10)));
            Assert.Equal(TimeSpan.FromSeconds(3), ScheduledStartTranslation.PreArmedRetentionDuration(Now, Now.AddSeconds(-10)));
        }

        [Fact]
        public void ParsesTimeOfDayOnServerDateAndRejectsBadInput()
        {
            // A time of day is placed on Now's date even when that is earlier than Now: 01:00 on
            // the same day, not the next one.
            Assert.Equal((Now.Date.AddHours(1), (string)null), ScheduledStartTranslation.ResolveScheduledStart(Now, "01:00:00"));
            // Blank input means no scheduled start and no error, while "5" and "nonsense" both
            // return an error text.
            Assert.Equal((null, null), ScheduledStartTranslation.ResolveScheduledStart(Now, " "));
            Assert.NotNull(ScheduledStartTranslation.ResolveScheduledStart(Now, "5").error);
            Assert.NotNull(ScheduledStartTranslation.ResolveScheduledStart(Now, "nonsense").error);
        }
    }

    public class CardReconcilePlanTests
    {
        /// <summary>
        /// The set of global type ids passed to `Compute`.
        /// </summary>
        static readonly HashSet<int> Global = new() { 2561 };

        [Fact]
        public void ReconcileActions()
        {
            // Different first and second type ids (7 and 9) give cancel 7, then play 9.
            var p = CardReconcilePlan.Compute(7, 9, Global);
            Assert.Equal((CardReconcileAction.CancelThenPlay, 7, 9), (p.Action, p.CancelTypeId, p.PlayTypeId));
            // The same global type on both sides needs no action. The same non-global type (9, 9)
            // is still cancelled and played again.
            Assert.Equal(CardReconcileAction.NoOp, CardReconcilePlan.Compute(2561, 2561, Global).Action);
            Assert.Equal(CardReconcileAction.CancelThenPlay, CardReconcilePlan.Compute(9, 9, Global).Action);
            // A second id of 0 means cancel only, and a null global set is accepted.
            var cancel = CardReconcilePlan.Compute(7, 0, null!);
            Assert.Equal((CardReconcileAction.CancelOnly, 7, 0), (cancel.Action, cancel.CancelTypeId, cancel.PlayTypeId));
            Assert.Equal(CardReconcileAction.NoOp, CardReconcilePlan.Compute(0, 0, null!).Action);
            // A first id of 0 means just play the second.
            var play = CardReconcilePlan.Compute(0, 9, Global);
            Assert.Equal((CardReconcileAction.JustPlay, 0, 9), (play.Action, play.CancelTypeId, play.PlayTypeId));
        }
    }

    public class CardCatalogTests
    {
        [Fact]
        public void SpeedCardsResolveAndLaunchOrder()
        {
            // `ExpertDiscipline` maps to multiplier 6, and `BasicLogistics` is not in the global
            // set.
            Assert.Equal(6, AttackSpeedCardCatalog.Multipliers[AttackSpeedCardCatalog.ExpertDiscipline]);
            Assert.DoesNotContain(AttackSpeedCardCatalog.BasicLogistics, AttackSpeedCardCatalog.GlobalTypeIds);

            var known = new HashSet<int> { 2561, 2562 };
            // The lookup throws `KeyNotFoundException` for card 900, which is skipped rather than
            // ending the search. Card 901 maps to 2562, a known type, so it is the match.
            var m = ActiveCardTypeResolver.Find(new[] { 900, 901 }, known, id => id == 900 ? throw new KeyNotFoundException() : 2562);
            Assert.Equal((901, 2562), (m!.ActiveCardId, m.TypeId));
            // When no card maps to a known type, the result is null.
            Assert.Null(ActiveCardTypeResolver.Find(new[] { 5 }, known, id => 6));

            var slots = new[] { new CardLaunchSlot(1, 2563), new CardLaunchSlot(2, 100), new CardLaunchSlot(3, 2562), new CardLaunchSlot(4, 2561), new CardLaunchSlot(5, 0) };
            var order = CardLaunchOrder.Order(slots, 2562, AttackSpeedCardCatalog.GlobalTypeIds, AttackSpeedCardCatalog.Multipliers);
            // The slot whose type matches 2562 comes first. Slots with types 100 and 0 follow in
            // input order, then 2561 and 2563.
            Assert.Equal(new long[] { 3, 2, 5, 4, 1 }, order);
            // With preferred type 0 and null sets, slots keep their input order.
            Assert.Equal(new long[] { 1, 2 }, CardLaunchOrder.Order(slots.Take(2).ToList(), 0, null!, null!));
        }
    }

    public class FormationRulesTests
    {
        [Fact]
        public void TrimsToTroopsChecksParityAndCaptainTiming()
        {
            // Counts used as the troops on hand: 2 in the second position and 1 in the last.
            var available = new TroopCounts(0, 2, 0, 0, 0, 1);
            // The result lists the indices of kept entries in input order. Passing true instead,
            // as in the next line, also drops the third entry of that shorter input.
            Assert.Equal(new[] { 0, 1, 3, 4 }, AttackFormationLimiter.SelectIndices(new byte[] { 92, 92, 92, 100, 50, 90 }, available, false));
            Assert.Equal(new[] { 0, 1 }, AttackFormationLimiter.SelectIndices(new byte[] { 92, 92, 100 }, available, true));
            // Missing troops are required minus available per position, floored at zero: (1−0,
            // 1−2→0, 0, 0, 0, 2−1) = (1, 0, 0, 0, 0, 1).
            Assert.Equal(new TroopCounts(1, 0, 0, 0, 0, 1), AttackFormationLimiter.GetMissing(new TroopCounts(1, 1, 0, 0, 0, 2), available));

            // With captains suppressed, the last value is not compared, so 2 against 0 still
            // matches. Without suppression it fails, and an array of length 1 never matches.
            Assert.True(AttackFormationParity.IsExact(new[] { 1, 2, 3, 4, 5, 2 }, 1, 2, 3, 4, 5, 0, suppressCaptains: true));
            Assert.False(AttackFormationParity.IsExact(new[] { 1, 2, 3, 4, 5, 2 }, 1, 2, 3, 4, 5, 0));
            Assert.False(AttackFormationParity.IsExact(new[] { 1 }, 1, 0, 0, 0, 0, 0));

            Assert.True(CaptainTimingRules.EffectiveIsCaptain(true, false, false));
            Assert.False(CaptainTimingRules.EffectiveIsCaptain(true, true, false));
        }
    }

    public class DispatchRulesTests
    {
        static readonly DateTime Now = new DateTime(2026, 1, 1, 12, 0, 0);

        [Fact]
        public void DispatchRetryDelayAndCorrelation()
        {
            // Dispatch with equal times happens only when the third flag is true.
            Assert.False(BombLaunchDispatchPolicy.ShouldDispatch(Now, Now, false));
            Assert.True(BombLaunchDispatchPolicy.ShouldDispatch(Now, Now, true));
            Assert.False(BombLaunchDispatchPolicy.ShouldUseLoadedVillageMap(true, true));
            Assert.True(BombLaunchDispatchPolicy.RequiresOwnedVillageRefresh(false));

            // A retry is allowed at attempt 2 of 3 but not 3 of 3. Any of these also stops it: a
            // true third flag, a negative fifth value, or a true last flag.
            Assert.True(BombLaunchRetryPolicy.ShouldRetry(2, 3, false, false, 0, false));
            Assert.False(BombLaunchRetryPolicy.ShouldRetry(3, 3, false, false, 0, false));
            Assert.False(BombLaunchRetryPolicy.ShouldRetry(1, 3, true, false, 0, false));
            Assert.False(BombLaunchRetryPolicy.ShouldRetry(1, 3, false, false, -1, false));
            Assert.False(BombLaunchRetryPolicy.ShouldRetry(1, 3, false, false, 0, true));

            // The delay is target minus now, floored at zero when the target has passed.
            Assert.Equal(TimeSpan.FromSeconds(4), BombLaunchDelay.Compute(Now.AddSeconds(4), Now));
            Assert.Equal(TimeSpan.Zero, BombLaunchDelay.Compute(Now, Now.AddSeconds(4)));
            // A village id of 0 falls back to the second value; any other id is kept.
            Assert.Equal(512, AttackRpcCorrelation.ResolveVillageId(0, 512));
            Assert.Equal(7, AttackRpcCorrelation.ResolveVillageId(7, 512));
        }
    }

    public class PendingResponseRegistryTests
    {
        [Fact]
        public void DispatchesOnceAndPrunesStale()
        {
            var t = new DateTime(2026, 1, 1);
            var reg = new PendingResponseRegistry<string>(TimeSpan.FromSeconds(10));
            reg.Register(1, 2, "a", t);
            reg.Register(1, 2, "b", t.AddSeconds(1));
            // Two registrations under one key are both returned in registration order, and the key
            // is then removed, so a second dispatch gets null.
            Assert.Equal(new[] { "a", "b" }, reg.TryDispatch(1, 2));
            Assert.Null(reg.TryDispatch(1, 2));

            reg.Register(3, 4, "old", t);
            reg.Register(5, 6, "new", t.AddSeconds(15));
            // The entry registered at t is 15 s older than the later registration, beyond the 10 s
            // lifetime, so it is gone by dispatch time. `CancelPending` removes an entry outright.
            Assert.Null(reg.TryDispatch(3, 4));
            reg.CancelPending(5, 6);
            Assert.Null(reg.TryDispatch(5, 6));
        }
    }

    public class SlotStatusTests
    {
        [Fact]
        public void StatusOrderAndWaveSummary()
        {
            // Checks apply in a fixed order. A false first flag gives `Pending` whatever else is
            // set. Then come a missing formation, a liege captain conflict, and castle troops, and
            // `Ok` only when none applies.
            Assert.Equal(SlotStatus.Pending, SlotLaunchStatus.Evaluate(false, false, true, true, TroopSourceResult.CoveredByFree));
            Assert.Equal(SlotStatus.FormationNotFound, SlotLaunchStatus.Evaluate(true, false, false, false, TroopSourceResult.CoveredByFree));
            Assert.Equal(SlotStatus.LiegeCaptainConflict, SlotLaunchStatus.Evaluate(true, true, true, true, TroopSourceResult.CoveredByFree));
            Assert.Equal(SlotStatus.WillUseCastleTroops, SlotLaunchStatus.Evaluate(true, true, false, false, TroopSourceResult.CoveredWithCastle));
            Assert.Equal(SlotStatus.Ok, SlotLaunchStatus.Evaluate(true, true, false, false, TroopSourceResult.CoveredByFree));

            var outcomes = new Dictionary<int, SlotOutcomeEntry> { [1] = new(SlotOutcome.Launched, null!), [2] = new(SlotOutcome.Failed, null!) };
            // Five planned attacks with one failed entry give 4/5 launched and name the failed
            // village. Null outcomes count as all launched.
            Assert.Equal("Wave complete — 4/5 attack(s) launched, 1 failed: village 2 (Failed)", WaveResultSummary.Build(5, outcomes));
            Assert.Equal("Wave complete — all 2 attack(s) launched.", WaveResultSummary.Build(2, null!));
        }
    }

    public class AttackTypeAndTravelTests
    {
        [Fact]
        public void OrdinalsAndCapitalFactor()
        {
            // Display names, including ones with spaces, map to fixed ordinals.
            Assert.Equal(12, BombAttackTypeResolver.Resolve("Gold Raid"));
            Assert.Equal(11, BombAttackTypeResolver.Resolve("Vandalize"));
            Assert.Equal(2, BombAttackTypeResolver.Resolve("MaxPillageStockpile"));
            // When the first flag is false the base factor 1.5 is used. When it is true, the
            // result is 3 × 2 = 6, or just 3 when the last value is null.
            Assert.Equal(1.5, ParishArmyTravelFactor.Resolve(false, 1.5, 3, 2));
            Assert.Equal(6, ParishArmyTravelFactor.Resolve(true, 1.5, 3, 2));
            Assert.Equal(3, ParishArmyTravelFactor.Resolve(true, 1.5, 3, null));
        }
    }

    public class LocalFormationCatalogTests
    {
        [Fact]
        public void ReadsSortedNamesFromSetupFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "formations_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Only files named `AttackSetup_<name>.cas` with a non-empty name count. The empty
            // name, another prefix, and the .txt file are ignored.
            foreach (var f in new[] { "AttackSetup_zeta.cas", "AttackSetup_Alpha.cas", "AttackSetup_.cas", "Other.cas", "AttackSetup_x.txt" })
                File.WriteAllText(Path.Combine(dir, f), "");
            Assert.Equal(new[] { "Alpha", "zeta" }, LocalAttackFormationCatalog.ReadNames(dir));
            // A missing folder returns an empty list instead of throwing.
            Assert.Empty(LocalAttackFormationCatalog.ReadNames(Path.Combine(dir, "missing")));
            Directory.Delete(dir, true);
        }
    }

    public class FastActionTests
    {
        [Fact]
        public void AttackAndMonkValidation()
        {
            Assert.True(FastActionRules.ValidateAttack("Gold Raid", true, true, false).Allowed);
            Assert.False(FastActionRules.ValidateAttack("goldraid", true, false, false).Allowed);
            Assert.False(FastActionRules.ValidateAttack("Pillage", true, false, false).Allowed);
            // Capture without a captain formation returns this exact error text.
            Assert.Equal("Capture and Raze require a captain formation.", FastActionRules.ValidateAttack("Capture", false, false, false).Error);
            // The British spelling "Vandalise" is accepted.
            Assert.True(FastActionRules.ValidateAttack("Vandalise", true, false, false).Allowed);
            Assert.False(FastActionRules.ValidateAttack("Siege", false, false, true).Allowed);

            // Monk checks: 4 is allowed and 6 is not with the flag true. 1 is rejected when the
            // target is not a parish capital, and 7 is allowed with the flag false.
            Assert.True(FastActionRules.ValidateMonk(4, true).Allowed);
            Assert.False(FastActionRules.ValidateMonk(6, true).Allowed);
            Assert.False(FastActionRules.ValidateMonk(1, true, targetIsParishCapital: false).Allowed);
            Assert.True(FastActionRules.ValidateMonk(7, false).Allowed);
        }
    }

    public class JammerTests
    {
        [Fact]
        public void TightestClusterAndLoadCheck()
        {
            var t = new DateTime(2026, 1, 1, 10, 0, 0);
            var armies = new[] { t.AddMinutes(9), t.AddMinutes(5), t.AddMinutes(3), t }.Select((x, i) => new JammerArmyInfo { Label = "a" + i, LaunchTime = x }).ToArray();
            // Armies launch at 9, 5, 3 and 0 minutes. The tightest pair is 5 and 3 (a 2-minute
            // gap), ahead of 3 and 0 (3 minutes) and 9 and 5 (4 minutes).
            Assert.Equal(new[] { "a1", "a2" }, JammerClusterPlanner.FindBestCluster(armies, 2).Select(a => a.Label));
            // Asking for more armies than exist returns all four, and a size of 0 returns none.
            Assert.Equal(4, JammerClusterPlanner.FindBestCluster(armies, 9).Length);
            Assert.Empty(JammerClusterPlanner.FindBestCluster(armies, 0));

            // A zero target is reported first. With a target set, a zero army count is the issue;
            // with both set there is none.
            Assert.Equal(DankJammerLoadIssue.NoTarget, DankJammerLoadPlanner.Validate(0, 0));
            Assert.Equal(DankJammerLoadIssue.NoArmyCount, DankJammerLoadPlanner.Validate(5, 0));
            Assert.Equal(DankJammerLoadIssue.None, DankJammerLoadPlanner.Validate(5, 3));
        }
    }
}
