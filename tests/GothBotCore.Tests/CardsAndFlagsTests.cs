/*
 * Tests for the card, spin, attack-cancel, farming and flag planners and for the shells that turn
 * their decisions into calls. Each shell test passes a small recording fake of the action
 * interface, runs the shell, and checks both the shell's return value and what the fake recorded.
 * Selector and policy tests call static methods directly with hand-built inputs. The capacity
 * tracker test is different: it drives one tracker object through an ordered sequence of record,
 * observe and confirm calls, where each step's outcome depends on the steps before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GothBot.Core.AutoFap;
using GothBot.Core.AutoFarm;
using GothBot.Core.CardRefresh;
using GothBot.Core.Cards;
using GothBot.Core.Flags;
using GothBot.Core.FreeCard;
using GothBot.Core.Spin;
using GothBot.Core.VillageAnimation;
using Xunit;

namespace GothBotCore.Tests
{
    public class WorkerJourneyTests
    {
        [Fact]
        public void GuardsAgainstBadProgressAndOverflow()
        {
            // A progress of 1 counts as arrived but NaN does not, and -2 is normalized to 0. The
            // overflow check passes 0.5 with 100 but flags both a negative second argument and the
            // large pair 2 and 4e10.
            Assert.True(WorkerJourneyProgress.HasAlreadyArrived(1));
            Assert.False(WorkerJourneyProgress.HasAlreadyArrived(double.NaN));
            Assert.Equal(0, WorkerJourneyProgress.NormalizeForDateOffset(-2));
            Assert.False(WorkerJourneyProgress.DateOffsetWouldOverflow(0.5, 100));
            Assert.True(WorkerJourneyProgress.DateOffsetWouldOverflow(0.5, -1));
            Assert.True(WorkerJourneyProgress.DateOffsetWouldOverflow(2, 4e10));
        }
    }

    public class ProfileCardPlayTests
    {
        /// <summary>
        /// The fake calls back at once with success and echoes the instance id, so the test can
        /// check the forwarded request straight after Run returns.
        /// </summary>
        sealed class Actions : IProfileCardPlayActions
        {
            public void Play(ProfileCardPlayRequest request, Action<ProfileCardPlayResult> callback) =>
                callback(new ProfileCardPlayResult { InstanceId = request.InstanceId, Success = true, Message = "played" });
        }

        [Fact]
        public void HandsValidRequestsToActionsAndRejectsBadIds()
        {
            var results = new List<ProfileCardPlayResult>();
            Assert.True(ProfileCardPlayShell.Run(new ProfileCardPlayRequest { InstanceId = 5, TypeId = 9 }, new Actions(), results.Add));
            Assert.Equal(5, Assert.Single(results).InstanceId);
            // This request leaves TypeId at its default of 0. Run returns false, and the list
            // still holding a single result shows the callback never fired.
            Assert.False(ProfileCardPlayShell.Run(new ProfileCardPlayRequest { InstanceId = 5 }, new Actions(), results.Add));
            Assert.Single(results);
        }
    }

    public class CardRefreshTests
    {
        sealed class Actions : ICardRefreshActions { public int Count; public void RequestCardsRefresh() => Count++; }

        [Fact]
        public void RefreshesOnlyWhenAFeatureNeedsCards()
        {
            var a = new Actions();
            // One fake is shared by both calls, so a count of 1 proves the default input, with
            // every feature off, requested nothing. Enabling auto farm alone is enough to request
            // a refresh.
            Assert.False(CardRefreshShell.Run(new CardRefreshInput(), a));
            Assert.True(CardRefreshShell.Run(new CardRefreshInput { AutoFarmEnabled = true }, a));
            Assert.Equal(1, a.Count);
        }
    }

    public class FreeCardTests
    {
        sealed class Actions : IFreeCardActions { public int Count; public void RevealCard() => Count++; }

        [Fact]
        public void RevealsWhenDueAndUnlocked()
        {
            var a = new Actions();
            // Only this input reveals a card: zero seconds remaining, unlocked, and veteran level
            // 1. Five seconds remaining blocks it. Level 0 also blocks it, even though the time
            // left is at its default of 0.
            Assert.True(FreeCardShell.Run(new FreeCardInput { TimeUntilNextCardSeconds = 0, VeteranStageUnlocked = true, CurrentVeteranLevel = 1 }, a));
            Assert.False(FreeCardShell.Run(new FreeCardInput { TimeUntilNextCardSeconds = 5, VeteranStageUnlocked = true, CurrentVeteranLevel = 1 }, a));
            Assert.False(FreeCardShell.Run(new FreeCardInput { VeteranStageUnlocked = true, CurrentVeteranLevel = 0 }, a));
            Assert.Equal(1, a.Count);
        }
    }

    public class SpinTests
    {
        sealed class Actions : ISpinActions { public readonly List<(int, int)> Spins = new(); public void SpinTier(int tier, int count) => Spins.Add((tier, count)); }

        [Fact]
        public void SpinsEveryTierWithTickets()
        {
            var a = new Actions();
            // The index into TicketCounts is the tier. Tier 0 has zero tickets and tier 2 has -1,
            // so both are skipped. Tier 1 is spun with all 3 of its tickets and tier 3 with its 2,
            // each in a single call, and Run returns the number of tiers spun.
            Assert.Equal(2, SpinShell.Run(new SpinInput { TicketCounts = new[] { 0, 3, -1, 2 } }, a));
            Assert.Equal(new[] { (1, 3), (3, 2) }, a.Spins);
        }
    }

    public class AutoFapTests
    {
        sealed class Actions : IAutoFapActions { public readonly List<long> Cancelled = new(); public void CancelAttack(long armyId) => Cancelled.Add(armyId); }

        [Fact]
        public void CancelsArmiesThePlannerSelects()
        {
            var now = new DateTime(2026, 1, 1);
            var armies = new[]
            {
                new AutoFapArmy { ArmyId = 5000000000, CancelInput = new AutoFapCancelInput { ElapsedSeconds = 56, IntervalCancelAttacks = 60, UtcNow = now } },
                new AutoFapArmy { ArmyId = 2, CancelInput = new AutoFapCancelInput { ElapsedSeconds = 10, IntervalCancelAttacks = 60, UtcNow = now } },
            };
            var a = new Actions();
            // With the same 60-second interval, the army at 56 seconds is cancelled and the one at
            // 10 seconds is left alone.
            Assert.Equal(1, AutoFapCancelShell.Run(armies, a));
            Assert.Equal(new[] { 5000000000L }, a.Cancelled);
        }

        [Fact]
        public void ReasonsInOrder()
        {
            var now = new DateTime(2026, 1, 1);
            // ForceCancel wins even when elapsed time is past the interval.
            Assert.Equal(CancelReason.ForceCancel, AutoFapCancelPlanner.Evaluate(new AutoFapCancelInput { ForceCancel = true, ElapsedSeconds = 99, IntervalCancelAttacks = 60 }).Reason);
            // Here elapsed time and active protection both apply, and TimeExpired is reported. The
            // next case, with protection alone, shows TargetProtected is only reached when the
            // time check does not fire.
            Assert.Equal(CancelReason.TimeExpired, AutoFapCancelPlanner.Evaluate(new AutoFapCancelInput { ElapsedSeconds = 55, IntervalCancelAttacks = 60, ProtectTimeEnd = now.AddHours(1), UtcNow = now }).Reason);
            Assert.Equal(CancelReason.TargetProtected, AutoFapCancelPlanner.Evaluate(new AutoFapCancelInput { IntervalCancelAttacks = 60, ProtectTimeEnd = now.AddHours(1), UtcNow = now }).Reason);
            Assert.False(AutoFapCancelPlanner.Evaluate(new AutoFapCancelInput { IntervalCancelAttacks = 60, UtcNow = now }).ShouldCancel);
        }
    }

    public class AutoFarmTests
    {
        sealed class Actions : IAutoFarmActions { public readonly List<(int, int)> Sent = new(); public void LaunchAttack(int fromVillageId, int toVillageId) => Sent.Add((fromVillageId, toVillageId)); }

        [Fact]
        public void SendsOnlyAboveTheRegionShare()
        {
            var a = new Actions();
            // The first two calls differ only in 6 versus 5, so the sending cutoff lies between
            // those values against 10 and 50. Numbers that are all zero send nothing, and only the
            // (1, 2) launch is recorded.
            Assert.True(AutoFarmShell.Run(1, 2, 6, 10, 50, a));
            Assert.False(AutoFarmShell.Run(1, 3, 5, 10, 50, a));
            Assert.False(AutoFarmShell.Run(1, 4, 0, 0, 0, a));
            Assert.Equal(new[] { (1, 2) }, a.Sent);
            // A hunter is skipped when its first flag is true, and not when that flag is false.
            Assert.True(AutoFarmHunterFilter.ShouldSkipHunterUnderAttack(true, true));
            Assert.False(AutoFarmHunterFilter.ShouldSkipHunterUnderAttack(false, true));
        }
    }

    public class FlagsQueueTests
    {
        sealed class Actions : IFlagsQueueActions { public readonly List<int> Queued = new(); public void QueueAttack(int parishId) => Queued.Add(parishId); }

        [Fact]
        public void QueuesFlagsNotAlreadyCoveredAndSkipsClosed()
        {
            var targets = new[]
            {
                new FlagsTargetState { ParishId = 1, CurrentFlags = 3, LastFlags = 5, InFlightAttacks = 3, QueuedAttacks = 0 },
                new FlagsTargetState { ParishId = 2, CurrentFlags = 4, Closed = true },
            };
            var a = new Actions();
            Assert.Equal(2, FlagsQueueShell.Run(targets, a));
            // Two queue calls go to parish 1. The plan then reports in-flight reduced from 3 to 1
            // and the last-flags value moved to the current 3.
            Assert.Equal(new[] { 1, 1 }, a.Queued);
            var d = FlagsQueuePlanner.Plan(targets).Single();
            Assert.Equal((1, 3), (d.UpdatedInFlight, d.UpdatedLastFlags));
        }
    }

    public class FlagsSelectionTests
    {
        [Fact]
        public void TargetsAndSourcesFollowTheRules()
        {
            // The constructor values after the parish id are positional. The assertions below rely
            // on how these values differ between candidates.
            var candidates = new[] { new FlagsParishCandidate(1, 10, 0, 0, 0, true), new FlagsParishCandidate(2, 11, 0, 50, 0, true), new FlagsParishCandidate(3, 99, 0, 0, 1, true), new FlagsParishCandidate(4, 12, 7, 0, 2, true), new FlagsParishCandidate(5, 13, 0, 0, 3, false) };
            // With one source at (0, 0) and the arguments 0, 99, 10, only parish 1 is selected.
            Assert.Equal(new[] { 1 }, FlagsTargetSelector.Select(candidates, new[] { new FlagsSourceLocation(0, 0) }, 0, 99, 10).Select(c => c.ParishId));
            // With null sources and a first number of 7, only parish 4, the candidate whose third
            // value is 7, is selected. The same null sources with 0 select nothing.
            Assert.Equal(new[] { 4 }, FlagsTargetSelector.Select(candidates, null!, 7, 99, 0).Select(c => c.ParishId));
            Assert.Empty(FlagsTargetSelector.Select(candidates, null!, 0, 99, 10));

            var sources = new[]
            {
                new FlagsSourceState { VillageId = 1, HomeParishId = 8, Distance = 1, HasAvailableTroops = true, CurrentParishFlags = 98 },
                new FlagsSourceState { VillageId = 2, HomeParishId = 9, Distance = 2, HasAvailableTroops = true },
                new FlagsSourceState { VillageId = 3, HomeParishId = 5, Distance = 0, HasAvailableTroops = true },
                new FlagsSourceState { VillageId = 4, HomeParishId = 9, Distance = 0, HasAvailableTroops = true, TemporarilyUnavailable = true },
            };
            // All five ids come from villages 1 and 2, starting with the nearer village 1. Village
            // 3, whose home parish equals the 5 passed in, never appears, and neither does the
            // temporarily unavailable village 4.
            Assert.Equal(new[] { 1, 2, 1, 2, 2 }, FlagsSourceSelector.Select(sources, 5, 5));
            // A last argument of 0 yields an empty selection.
            Assert.Empty(FlagsSourceSelector.Select(sources, 5, 0));

            Assert.True(FlagsCapitalSourcePolicy.IsCapitalSource(false, false, false, false, true));
            Assert.False(FlagsCapitalSourcePolicy.HasPotentialCombatTroops(false, true, 0));
            Assert.True(FlagsCapitalSourcePolicy.HasPotentialCombatTroops(false, false, 0));
        }
    }

    public class FlagsCapacityTests
    {
        [Fact]
        public void ReservationReleasedOnlyWithBothKindsOfEvidence()
        {
            // The steps run in order against one tracker, and each reserved count depends on
            // everything recorded and observed before it.
            var t = new FlagsParishCapacityTracker();
            t.RecordIncoming(1, 20, 4);
            t.RecordIncoming(1, 20, 9);
            t.RecordIncoming(0, 20, 4);
            // Two launches recorded with 1 as the first argument are counted for parish 20. The
            // one recorded with 0 is not counted.
            Assert.Equal(2, t.GetReservedIncoming(20));
            t.ObserveCurrentFlags(20, 5);
            // Seeing the current flags rise to 5 does not by itself release anything.
            Assert.Equal(2, t.GetReservedIncoming(20));
            t.ConfirmTargetFlagsRemoved(1, 1);
            // A confirmation after that observation releases one reservation.
            Assert.Equal(1, t.GetReservedIncoming(20));
            t.ConfirmTargetFlagsRemoved(1, 1);
            // A repeated confirmation with no new observation releases nothing more.
            Assert.Equal(1, t.GetReservedIncoming(20));
            t.ObserveCurrentFlags(20, 6);
            // Observing 6 releases the last reservation. The tracker then drops parish 20 and
            // target 1 from both of its lists.
            Assert.Equal(0, t.GetReservedIncoming(20));
            Assert.Empty(t.GetTrackedParishIds());
            Assert.Empty(t.GetTrackedTargetIds());

            // A new launch takes the flags at launch as its baseline, not the last value seen before.
            t.RecordIncoming(1, 20, 9);
            t.ObserveCurrentFlags(20, 9);
            t.ConfirmTargetFlagsRemoved(1, 1);
            Assert.Equal(1, t.GetReservedIncoming(20));
        }
    }
}
