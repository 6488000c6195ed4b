/*
 * Tests for troop placement, defence wave timing, castle repair, boosting and card choice,
 * banquets, recruiting and trading. Shell tests pass a recording fake of the action interface and
 * compare the calls it recorded with what the plan should contain, including their order. Planner
 * tests call static methods with hand-built inputs, often record inputs changed through
 * with-expressions, and check the decision, count or constraint returned. Many cases are chosen so
 * that two rules apply at once, which fixes the priority and tie-breaking between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GothBot.Core.Banquet;
using GothBot.Core.BombBase;
using GothBot.Core.CastleBoost;
using GothBot.Core.CastleCard;
using GothBot.Core.CastleReports;
using GothBot.Core.CastleRepair;
using GothBot.Core.Defence;
using GothBot.Core.Recruit;
using GothBot.Core.Trade;
using Xunit;

namespace GothBotCore.Tests
{
    public class TroopPlacementTests
    {
        /// <summary>
        /// The helper fixes the aggressive flag at false and defaults the source to own garrison,
        /// so each test states only the coordinates and troop type.
        /// </summary>
        static PlacementOrder Order(byte x, byte y, byte type, TroopSource source = TroopSource.OwnGarrison) => new(x, y, type, false, source);

        [Fact]
        public void PlacementKeepsOrdersWhileTroopsLast()
        {
            var layout = new[] { Order(1, 1, 72), Order(2, 1, 72), Order(3, 1, 72, TroopSource.Reinforcement), Order(4, 1, 99) };
            // The expected x values are 1, 3 and 4. The second own-garrison order of type 72 is
            // dropped because the counts supply only one such troop. The reinforcement order and
            // the type 99 order are still kept.
            var plan = TroopPlacementPlanner.Build(layout, new TroopCounts(0, 1, 0, 0, 0, 0), true);
            Assert.Equal(new byte[] { 1, 3, 4 }, plan.Orders.Select(o => o.X));
            // A null layout yields an empty plan instead of an exception.
            Assert.Empty(TroopPlacementPlanner.Build(null!, default, true).Orders);
        }

        [Fact]
        public void PikedropFillsNearestFirstFromOwnThenReinforcements()
        {
            var layout = new[] { Order(50, 50, 73), Order(40, 40, 73), Order(41, 40, 73), Order(42, 40, 73) };
            // One own and one reinforcement troop are available for four orders. The order at (41,
            // 40) matches the only castle position passed in and gets nothing. The nearest
            // remaining order, at (40, 40), takes the own troop, (42, 40) takes the reinforcement,
            // and the distant (50, 50) is left unfilled.
            var plan = PikedropPlanner.Build(layout, new TroopCounts(0, 0, 1, 0, 0, 0), new TroopCounts(0, 0, 1, 0, 0, 0), 40, 40, new[] { new CastlePosition(41, 40) });
            Assert.Equal(new[] { (40, TroopSource.OwnGarrison), (42, TroopSource.Reinforcement) }, plan.Orders.Select(o => ((int)o.X, o.Source)));
        }

        [Fact]
        public void ExpansionStopsAtCapacityAndDropsDuplicates()
        {
            // (10, 10) appears in both the first and the second list yet is placed only once. The
            // third list's (30, 30) is not placed.
            var plan = PikeExpansionPlanner.Build(new[] { ((byte)10, (byte)10) }, new[] { ((byte)10, (byte)10), ((byte)12, (byte)10) }, new[] { ((byte)30, (byte)30) }, 1, 5, 2, 10, 10);
            Assert.Equal(new[] { (10, TroopSource.OwnGarrison), (12, TroopSource.Reinforcement) }, plan.Orders.Select(o => ((int)o.X, o.Source)));
            // Every expansion order is marked aggressive, unlike the default in the Order helper.
            Assert.All(plan.Orders, o => Assert.True(o.AggressiveDefender));
            // With zeros in the last four numbers, no orders come out.
            Assert.Empty(PikeExpansionPlanner.Build(new[] { ((byte)1, (byte)1) }, new (byte, byte)[0], new (byte, byte)[0], 3, 0, 0, 0, 0).Orders);
        }
    }

    public class DefenceWaveTests
    {
        [Fact]
        public void LifecycleMonitorAndRefreshDecisions()
        {
            var t = new DateTime(2026, 1, 1, 12, 0, 0);
            // The required snapshot time is one tick after impact. At DateTime.MaxValue it stays
            // at MaxValue instead of overflowing.
            Assert.Equal(t.AddTicks(1), DefenceWaveLifecyclePlanner.RequiredSnapshotAfterImpact(t));
            Assert.Equal(DateTime.MaxValue, DefenceWaveLifecyclePlanner.RequiredSnapshotAfterImpact(DateTime.MaxValue));
            Assert.True(DefenceWaveLifecyclePlanner.ShouldStop(false, false));
            Assert.False(DefenceWaveLifecyclePlanner.ShouldScheduleNewRun(true));

            // Only this snapshot counts as incoming. Changing its fourth value from 11 to 30, or
            // its third from -1 to 0, makes the check fail, and so does passing the extra argument
            // 60.
            Assert.True(DefenceWaveMonitor.IsIncomingAttack(new DefenceArmySnapshot(7, 100, -1, 11, false, false), 7, 50));
            Assert.False(DefenceWaveMonitor.IsIncomingAttack(new DefenceArmySnapshot(7, 100, -1, 30, false, false), 7, 50));
            Assert.False(DefenceWaveMonitor.IsIncomingAttack(new DefenceArmySnapshot(7, 100, 0, 11, false, false), 7, 50));
            Assert.False(DefenceWaveMonitor.IsIncomingAttack(new DefenceArmySnapshot(7, 100, -1, 11, false, false), 7, 50, 60));

            // A false first argument stops the refresh, whatever the other arguments are.
            Assert.Equal(PikedropRefreshAction.Stop, PikedropRefreshPlanner.Decide(false, true, t, t));
            Assert.Equal(PikedropRefreshAction.WaitForCallback, PikedropRefreshPlanner.Decide(true, true, t, t));
            // When the third time is one tick before the fourth, a refresh is requested. Once the
            // two times are equal, placement goes ahead.
            Assert.Equal(PikedropRefreshAction.RequestRefresh, PikedropRefreshPlanner.Decide(true, false, t, t.AddTicks(1)));
            Assert.Equal(PikedropRefreshAction.Place, PikedropRefreshPlanner.Decide(true, false, t.AddTicks(1), t.AddTicks(1)));
        }
    }

    public class TrapCoverageTests
    {
        [Fact]
        public void FreeTroopsFirstThenCastleTroopsButNeverCastleCatapults()
        {
            var need = new TroopCounts(2, 0, 0, 0, 1, 0);
            // Free troops that exactly match the need cover it on their own.
            Assert.Equal(TroopSourceResult.CoveredByFree, TroopSourcePlanner.Evaluate(new TroopCounts(2, 0, 0, 0, 1, 0), default, need));
            // One free troop of the first kind plus one from the castle completes the need.
            Assert.Equal(TroopSourceResult.CoveredWithCastle, TroopSourcePlanner.Evaluate(new TroopCounts(1, 0, 0, 0, 1, 0), new TroopCounts(1, 0, 0, 0, 0, 0), need));
            // The fifth count cannot be drawn from the castle. Even five there leave the need of
            // one unmet.
            Assert.Equal(TroopSourceResult.Insufficient, TroopSourcePlanner.Evaluate(new TroopCounts(2, 0, 0, 0, 0, 0), new TroopCounts(0, 0, 0, 0, 5, 0), need));
        }
    }

    public class CastlePresetCopyTests
    {
        [Fact]
        public void CopiesSourcePresetsToTargetsOnly()
        {
            var rows = new[] { new CastlePresetRow(1, "C1", "T1"), new CastlePresetRow(2, "C2", "T2"), new CastlePresetRow(3, "C3", "T3") };
            // Only row 2 takes row 1's castle preset. Row 3 and the source row keep their own
            // presets.
            Assert.Equal(new[] { "C1", "C1", "C3" }, CastlePresetCopyPlanner.CopyPresets(rows, 1, new[] { 2 }).Select(r => r.CastlePreset));
            // An unknown source id returns the very same array instance, not a copy.
            Assert.Same(rows, CastlePresetCopyPlanner.CopyPresets(rows, 9, new[] { 2 }));
        }
    }

    public class CastleRepairTests
    {
        sealed class Recorder : ICastleRepairActions
        {
            public readonly List<string> Calls = new();
            public void AutoRepair(int villageId) => Calls.Add("repair " + villageId);
            public void RestoreCastle(int villageId, string preset) => Calls.Add("castle " + preset);
            public void RestoreTroops(int villageId, string preset) => Calls.Add("troops " + preset);
        }

        [Fact]
        public void ShellRepairsAndRestoresOnlyWithPresets()
        {
            var rec = new Recorder();
            // Troop restore is enabled but no troop preset is set, so only the repair and the
            // castle restore are recorded, in that order.
            var ops = CastleRepairShell.Run(4, new CastleRepairInput { CastleIsDamaged = true, RestoreCastleEnabled = true, CastlePreset = "wall", RestoreTroopsEnabled = true }, rec);
            Assert.Equal(new[] { "repair 4", "castle wall" }, rec.Calls);
            Assert.True(ops.HasAnyAction);
            Assert.False(CastleRepairPlanner.Plan(new CastleRepairInput()).HasAnyAction);
            // Auto repair is refused when its second condition is false, while manual repair needs
            // only its single condition.
            Assert.False(CastleRepairGate.IsAutoRepairAllowed(true, false));
            Assert.True(CastleRepairGate.IsManualRepairAllowed(true));
        }
    }

    public class CastleBoostTests
    {
        /// <summary>
        /// Every village is qualified, enabled, and ordered by its id, so only the
        /// long-construction flag varies between them.
        /// </summary>
        static CastleVillageQualification Village(int id, bool longBuild) => new() { VillageId = id, IsQualified = true, GlobalEnabled = true, Order = id, HasLongConstruction = longBuild };

        [Fact]
        public void DecisionOrderAndVillageFilter()
        {
            var villages = new[] { Village(1, false), Village(2, true) };
            // A card in the profile with 2 spares and one long-build village proceeds.
            Assert.Equal(CastleBoostDecision.Proceed, CastleBoostDetectionPlanner.Decide(new CastleBoostDetectionInput { IsCardInProfile = true, SpareCount = 2, Villages = villages }));
            Assert.Equal(CastleBoostDecision.NoCardAvailable, CastleBoostDetectionPlanner.Decide(new CastleBoostDetectionInput { SpareCount = 0 }));
            // An active card with 1 spare reports insufficient spares, even though village 2 would
            // qualify.
            Assert.Equal(CastleBoostDecision.InsufficientSpares, CastleBoostDetectionPlanner.Decide(new CastleBoostDetectionInput { IsCardActive = true, SpareCount = 1, Villages = villages }));
            // Enough spares still fail when no village has a long construction.
            Assert.Equal(CastleBoostDecision.NoQualifyingVillages, CastleBoostDetectionPlanner.Decide(new CastleBoostDetectionInput { IsCardActive = true, SpareCount = 3, Villages = new[] { Village(1, false) } }));
            Assert.Equal(new[] { 2 }, CastleBoostDetectionPlanner.FilterQualifyingVillages(villages).Select(v => v.VillageId));
        }
    }

    public class CastleCardSelectionTests
    {
        static CastleCardSelectionInput Input(int configured, int active, bool inProfile, int fallback) => new() { ConfiguredTypeId = configured, ActiveFamilyTypeId = active, ProfileHasConfiguredType = inProfile, BestLowerFallback = fallback };

        [Fact]
        public void SelectsPlayCancelFallbackOrSkip()
        {
            // With type 3 active and type 5 configured and in the profile, the planner cancels 3
            // and then plays 5.
            var up = CastleCardSelectionPlanner.SelectCard(Input(5, 3, true, 0));
            Assert.Equal((CastleCardDecision.CancelThenPlay, 3, 5), (up.Decision, up.TypeIdToCancel, up.TypeIdToPlay));
            Assert.Equal(CastleCardDecision.Skip, CastleCardSelectionPlanner.SelectCard(Input(5, 5, true, 0)).Decision);
            // When nothing is active and the configured card is in the profile, it is played
            // directly and the fallback is ignored. Without it in the profile, fallback 2 is
            // played instead.
            Assert.Equal(CastleCardDecision.Play, CastleCardSelectionPlanner.SelectCard(Input(5, 0, true, 2)).Decision);
            Assert.Equal((CastleCardDecision.PlayFallback, 2), (CastleCardSelectionPlanner.SelectCard(Input(5, 0, false, 2)).Decision, CastleCardSelectionPlanner.SelectCard(Input(5, 0, false, 2)).TypeIdToPlay));
            // A configured type of 0 skips, even when a fallback is available.
            Assert.Equal(CastleCardDecision.Skip, CastleCardSelectionPlanner.SelectCard(Input(0, 0, true, 2)).Decision);

            var spam = new SpamCardSelectionInput { UseLastStand = true, SelectedLastStand = 11, LastStandInProfile = false, UseSurpriseAttack = true, SelectedSurpriseAttack = 12, SurpriseAttackInProfile = true, UseDesperateDefence = true, DesperateDefenceInProfile = true };
            // Last stand is selected but missing from the profile, so it is left out. The result
            // keeps surprise attack 12 and then the fixed desperate defence type id, in that
            // order.
            Assert.Equal(new[] { 12, SpamCardSelectionInput.DesperateDefenceTypeId }, CastleCardSelectionPlanner.SelectSpamCards(spam));
        }
    }

    public class CastleReportTests
    {
        [Fact]
        public void CapturesCastleReportsAndResolvesDisplay()
        {
            // Capture needs 26 as the first value, a non-zero second value, and a true flag.
            // Changing any one of them drops the report.
            Assert.True(CastleReportFilter.ShouldCapture(26, 5, true));
            Assert.False(CastleReportFilter.ShouldCapture(26, 5, false));
            Assert.False(CastleReportFilter.ShouldCapture(30, 5, true));
            Assert.False(CastleReportFilter.ShouldCapture(26, 0, true));
            // For type 26 with no name, the result is camp mode 1 and the display id -2.
            Assert.Equal((1, -2), (CastleSnapshotDisplayResolver.Resolve(26, 9, null).CampMode, CastleSnapshotDisplayResolver.Resolve(26, 9, null).DisplayVillageId));
            Assert.Equal(-4, CastleSnapshotDisplayResolver.Resolve(21, 9, "").DisplayVillageId);
            // For type 21, the third argument decides: with a name present, the village id 9
            // itself is shown, otherwise -4.
            Assert.Equal(9, CastleSnapshotDisplayResolver.Resolve(21, 9, "Robin").DisplayVillageId);
        }
    }

    public class BanquetTests
    {
        sealed class Recorder : IBanquetActions
        {
            public readonly List<BanquetSlot> Played = new();
            public void PlayBanquet(int villageId, BanquetSlot slot) => Played.Add(slot);
        }

        [Fact]
        public void ShellPlaysSlotsMeetingMinimum()
        {
            var rec = new Recorder();
            // The expected slots match counting, for each amount, the resources holding at least
            // that much. Amount 1 has four resources (indices 0, 1, 2 and 7) and amount 2 has
            // three (0, 1 and 2). Amount 3 has only index 0, which is below the minimum of 3, so
            // it is not played. Run returns the 2 slots played.
            Assert.Equal(2, BanquetShell.Run(1, new[] { 5, 3, 3, 0, 0, 0, 0, 1 }, 3, rec));
            Assert.Equal(new[] { (4, 1), (3, 2) }, rec.Played.Select(s => (s.ResourceCount, s.AmountPerResource)));
            Assert.Equal(new[] { 0, 1, 2 }, rec.Played[1].ResourceIndices);
        }

        [Fact]
        public void PlannerRejectsWrongLengthAndEmptyLevels()
        {
            // The levels array must have eight entries. Seven entries throw.
            Assert.Throws<ArgumentException>(() => BanquetLevelPlanner.Compute(new int[7]));
            // Levels that are all zero or negative give no slots.
            Assert.Empty(BanquetLevelPlanner.Compute(new[] { 0, -1, 0, 0, 0, 0, 0, 0 }));
        }
    }

    public class BombBaseTests
    {
        sealed class Actions : IBombBaseActions
        {
            public readonly List<int> Tried = new();
            /// <summary>
            /// The fake fails only at level 3, which shows the shell carries on past a failure.
            /// </summary>
            public bool TryHoldBanquet(int villageId, int level) { Tried.Add(level); return level != 3; }
        }

        [Fact]
        public void TriesEveryLevelAndCountsSuccesses()
        {
            var a = new Actions();
            // Levels 2 through 5 inclusive are each tried once. Run returns the three successes.
            Assert.Equal(3, BombBaseShell.Run(1, 2, 5, a));
            Assert.Equal(new[] { 2, 3, 4, 5 }, a.Tried);
        }
    }

    public class RecruitTests
    {
        sealed class Recorder : IRecruitActions
        {
            public readonly List<(int, int, int)> Made = new();
            public void MakeTroops(int villageId, int troopType, int count) => Made.Add((villageId, troopType, count));
        }

        /// <summary>
        /// Every limit here is generous, so only the deficit of Target 10 minus Current 4, which is
        /// 6, decides the count.
        /// </summary>
        static RecruitInput Plenty() => new() { Target = 10, Current = 4, SpareWorkers = 100, SpaceAvailable = 100, SpaceCost = 1, CommandCapRemaining = 100, AvailableGold = 1000, UnitCost = 10, WeaponStock = 100 };

        [Fact]
        public void ShellMakesTheDeficit()
        {
            var rec = new Recorder();
            Assert.Equal(6, RecruitShell.Run(3, 92, Plenty(), rec));
            Assert.Equal(new[] { (3, 92, 6) }, rec.Made);
            // Once the village is at target, nothing is made. The recorder still holds only the
            // first call.
            Assert.Equal(0, RecruitShell.Run(3, 92, Plenty() with { Current = 10 }, rec));
            Assert.Single(rec.Made);
        }

        [Fact]
        public void TightestLimitIsReportedAndTiesKeepTheFirst()
        {
            // A current count above target reports no deficit rather than a negative count.
            Assert.Equal(RecruitConstraint.NoDeficit, RecruitPlanner.Calculate(Plenty() with { Current = 12 }).BindingConstraint);
            Assert.Equal(RecruitConstraint.FullDeficit, RecruitPlanner.Calculate(Plenty()).BindingConstraint);
            // Workers and space both allow 3. Workers is reported, so on a tie the constraint
            // checked first is kept.
            Assert.Equal((3, RecruitConstraint.Workers), Pair(RecruitPlanner.Calculate(Plenty() with { SpareWorkers = 3, SpaceAvailable = 3 })));
            // Gold 25 at unit cost 10 allows 2 whole units, which is tighter than the 3 workers.
            Assert.Equal((2, RecruitConstraint.Gold), Pair(RecruitPlanner.Calculate(Plenty() with { SpareWorkers = 3, AvailableGold = 25 })));
            // A space cost of 0 gives a count of 0 bound by space, not an unlimited count.
            Assert.Equal((0, RecruitConstraint.Space), Pair(RecruitPlanner.Calculate(Plenty() with { SpaceCost = 0 })));
            // A weapon stock of 1 is tighter than the command cap of 2.
            Assert.Equal((1, RecruitConstraint.WeaponStock), Pair(RecruitPlanner.Calculate(Plenty() with { CommandCapRemaining = 2, WeaponStock = 1 })));
        }

        static (int, RecruitConstraint) Pair(RecruitDecision d) => (d.Count, d.BindingConstraint);
    }

    public class TradeTests
    {
        sealed class Recorder : ITradeSendActions
        {
            public readonly List<(int, int, int, int)> Sent = new();
            public void SendResources(int fromVillageId, int toVillageId, int resourceId, int amount) => Sent.Add((fromVillageId, toVillageId, resourceId, amount));
        }

        /// <summary>
        /// Stock 5000 less the 1000 kept leaves 4000 surplus. The capacity cap of 3000 is tighter
        /// than that, and so are the send maximum and the merchant limits.
        /// </summary>
        static TradeSendInput Input() => new() { SenderStock = 5000, ReceiverStock = 0, KeepMinimum = 1000, SendMaximum = 10000, CapacityCap = 3000, CarryPerMerchant = 100, MerchantsAvailable = 50, MaxMerchantsPerTx = 40, ExchangeLimitRemaining = 100, MinMerchantsPerTrade = 1 };

        [Fact]
        public void SendsWholeMerchantLoadsWithinRoomAndSurplus()
        {
            var rec = new Recorder();
            var d = TradeSendShell.Run(1, 2, 6, Input(), rec);
            // 3000 at 100 per merchant is 30 merchants. That is within both the 40 allowed per
            // transaction and the 50 available, so the full 3000 is sent in one call.
            Assert.Equal((30, 3000), (d.Merchants, d.BatchAmount));
            Assert.Equal(new[] { (1, 2, 6, 3000) }, rec.Sent);
            // A stock equal to the keep minimum leaves no surplus, so no merchants are sent.
            Assert.Equal(0, TradeMerchantPlanner.Calculate(Input() with { SenderStock = 1000 }).Merchants);
            // When the exchange limit of 4 is below the minimum of 5 merchants per trade, nothing
            // is sent rather than a smaller batch.
            Assert.Equal(0, TradeMerchantPlanner.Calculate(Input() with { MinMerchantsPerTrade = 5, ExchangeLimitRemaining = 4 }).Merchants);
        }

        [Fact]
        public void MarketTargetsAndGoldDelta()
        {
            // Zero ids are dropped and the repeated 4 appears once, in first-seen order. A null
            // list falls back to the single id 7.
            Assert.Equal(new[] { 4, 9 }, TradeMarketTargetPolicy.Resolve(new[] { 4, 0, 9, 4 }, 7));
            Assert.Equal(new[] { 7 }, TradeMarketTargetPolicy.Resolve(null!, 7));
            // A confirmed delta is negative when the second flag is true, positive when it is
            // false, and 0 when the first flag is false.
            Assert.Equal(-50, TradeGoldStatistics.GetConfirmedDelta(true, true, 50));
            Assert.Equal(50, TradeGoldStatistics.GetConfirmedDelta(true, false, 50));
            Assert.Equal(0, TradeGoldStatistics.GetConfirmedDelta(false, false, 50));
        }
    }
}
