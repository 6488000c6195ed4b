/*
 * Turns a slot's loaded, formation and troop checks into one readiness status, and pairs an
 * outcome with a readable reason.
 */
using GothBot.Core.Defence;

namespace GothBot.Core.Bombs;

public readonly struct SlotOutcomeEntry
{
    public SlotOutcome Outcome { get; }
    public string Reason { get; }

    public SlotOutcomeEntry(SlotOutcome outcome, string reason)
    {
        Outcome = outcome;
        // A null reason falls back to the outcome's enum name, so Reason is never null.
        Reason = reason ?? outcome.ToString();
    }
}

public static class SlotLaunchStatus
{
    public static SlotStatus Evaluate(
        bool villageLoaded,
        bool formationExists,
        bool isLiege,
        bool formationIsCaptainBased,
        TroopSourceResult troopResult)
    {
        // The checks run in a fixed order, so an unloaded village reports Pending even when other
        // checks would fail. Any troop result other than the two covered cases counts as
        // insufficient.
        if (!villageLoaded) return SlotStatus.Pending;
        if (!formationExists) return SlotStatus.FormationNotFound;
        if (isLiege && formationIsCaptainBased) return SlotStatus.LiegeCaptainConflict;
        return troopResult switch
        {
            TroopSourceResult.CoveredByFree => SlotStatus.Ok,
            TroopSourceResult.CoveredWithCastle => SlotStatus.WillUseCastleTroops,
            _ => SlotStatus.InsufficientTroops,
        };
    }
}
