/*
 * Works out how many carriers to send by capping the receiver's target at the capacity cap. It
 * takes the smaller of the receiver's free room and the sender's stock above its floor, rounds
 * down to whole carriers, and limits that count by availability, the per-transaction limit and the
 * exchange limit. TradeSendShell runs this calculation, calls SendResources only when at least one
 * carrier results, and returns the decision either way.
 */
using System;

namespace GothBot.Core.Trade;

public sealed record TradeSendInput
{
    public double SenderStock { get; init; }
    public double ReceiverStock { get; init; }
    public int KeepMinimum { get; init; }
    public int SendMaximum { get; init; }
    public int CapacityCap { get; init; }
    public int CarryPerMerchant { get; init; }
    public int MerchantsAvailable { get; init; }
    public int MaxMerchantsPerTx { get; init; }
    public int ExchangeLimitRemaining { get; init; }
    public int MinMerchantsPerTrade { get; init; }
}

public sealed record TradeSendDecision
{
    public int Merchants { get; init; }
    public int BatchAmount { get; init; }
}

public static class TradeMerchantPlanner
{
    public static TradeSendDecision Calculate(TradeSendInput input)
    {
        var capped = input.SendMaximum > input.CapacityCap ? input.CapacityCap : input.SendMaximum;
        var room = capped - input.ReceiverStock;
        var surplus = input.SenderStock - input.KeepMinimum;
        if (room <= 0 || surplus <= 0) {
            return Zero();
        }
        var amount = Math.Min(surplus, room);
        if (amount < input.CarryPerMerchant * input.MinMerchantsPerTrade) {
            return Zero();
        }
        // Flooring sends only full carrier loads: an amount of 1250 with 500 per carrier gives 2
        // carriers and a batch of 1000.
        var merchants = (int)(amount / input.CarryPerMerchant);
        merchants = Math.Min(merchants, input.MerchantsAvailable);
        merchants = Math.Min(merchants, input.MaxMerchantsPerTx);
        merchants = Math.Min(merchants, input.ExchangeLimitRemaining);
        // The three caps can push the count below the minimum even though the amount check passed,
        // so the minimum is checked again.
        if (merchants < input.MinMerchantsPerTrade) {
            return Zero();
        }
        return new TradeSendDecision {
            Merchants = merchants,
            BatchAmount = merchants * input.CarryPerMerchant
        };
    }

    private static TradeSendDecision Zero() => new() { Merchants = 0, BatchAmount = 0 };
}

public static class TradeSendShell
{
    public static TradeSendDecision Run(
        int fromVillageId,
        int toVillageId,
        int resourceId,
        TradeSendInput input,
        ITradeSendActions actions)
    {
        var decision = TradeMerchantPlanner.Calculate(input);
        if (decision.Merchants > 0) {
            actions.SendResources(fromVillageId, toVillageId, resourceId, decision.BatchAmount);
        }
        return decision;
    }
}
