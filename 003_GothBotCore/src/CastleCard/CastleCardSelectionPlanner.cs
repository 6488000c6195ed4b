/*
 * Chooses which castle cards to play. SelectCard walks a fixed priority for one configured card:
 * nothing configured, an active card in the same family, the profile card itself, then a fallback,
 * with each stage returning at once. SelectSpamCards separately builds a list of up to three extra
 * cards, each gated by its own use flag, selection and profile presence, in a fixed order.
 */
using System.Collections.Generic;

namespace GothBot.Core.CastleCard
{
    /// <summary>
    /// Inputs for castle card selection.
    /// </summary>
    public sealed record CastleCardSelectionInput
    {
        /// <summary>Type ID configured in the castle profile (0 = none).</summary>
        public required int ConfiguredTypeId { get; init; }
        /// <summary>Active type ID in the same family (0 = none active).</summary>
        public required int ActiveFamilyTypeId { get; init; }
        /// <summary>True if the profile slot has a card configured.</summary>
        public required bool ProfileHasConfiguredType { get; init; }
        /// <summary>Best available fallback type ID (0 = no fallback available).</summary>
        public required int BestLowerFallback { get; init; }
    }

    /// <summary>
    /// TypeIdToCancel and TypeIdToPlay are 0 whenever the decision does not use them.
    /// </summary>
    public sealed record CastleCardSelectionResult
    {
        public required CastleCardDecision Decision { get; init; }
        /// <summary>Type ID to cancel first (CancelThenPlay only).</summary>
        public required int TypeIdToCancel { get; init; }
        /// <summary>Type ID to play (Play / CancelThenPlay / PlayFallback).</summary>
        public required int TypeIdToPlay { get; init; }
    }

    /// <summary>
    /// Inputs for spam card selection (Last Stand, Surprise Attack, Desperate Defence).
    /// </summary>
    public sealed record SpamCardSelectionInput
    {
        /// <summary>DESPERATE DEFENCE type ID.</summary>
        public const int DesperateDefenceTypeId = 263;

        public required bool UseLastStand { get; init; }
        public required int SelectedLastStand { get; init; }
        public required bool LastStandInProfile { get; init; }

        public required bool UseSurpriseAttack { get; init; }
        public required int SelectedSurpriseAttack { get; init; }
        public required bool SurpriseAttackInProfile { get; init; }

        public required bool UseDesperateDefence { get; init; }
        public required bool DesperateDefenceInProfile { get; init; }
    }

    /// <summary>
    /// Pure decision logic for castle card selection. No I/O, no game state.
    /// </summary>
    public static class CastleCardSelectionPlanner
    {
        public static CastleCardSelectionResult SelectCard(CastleCardSelectionInput input)
        {
            // A configured id of 0 or below means there is nothing to play, so all other inputs
            // are ignored.
            if (input.ConfiguredTypeId <= 0)
                return new CastleCardSelectionResult { Decision = CastleCardDecision.Skip, TypeIdToCancel = 0, TypeIdToPlay = 0 };

            if (input.ActiveFamilyTypeId > 0)
            {
                // An active family card whose id is at least the configured one is left alone. For
                // example, active 5 with configured 3 skips, while active 2 with configured 3
                // cancels 2 and plays 3.
                if (input.ActiveFamilyTypeId >= input.ConfiguredTypeId)
                    return new CastleCardSelectionResult { Decision = CastleCardDecision.Skip, TypeIdToCancel = 0, TypeIdToPlay = 0 };
                return new CastleCardSelectionResult
                {
                    Decision     = CastleCardDecision.CancelThenPlay,
                    TypeIdToCancel = input.ActiveFamilyTypeId,
                    TypeIdToPlay   = input.ConfiguredTypeId
                };
            }

            // This is reached only when no family card is active, and the configured card is
            // played directly if the profile holds it.
            if (input.ProfileHasConfiguredType)
                return new CastleCardSelectionResult { Decision = CastleCardDecision.Play, TypeIdToCancel = 0, TypeIdToPlay = input.ConfiguredTypeId };

            // Otherwise a fallback id above 0 is played; with no fallback the method skips.
            if (input.BestLowerFallback > 0)
                return new CastleCardSelectionResult { Decision = CastleCardDecision.PlayFallback, TypeIdToCancel = 0, TypeIdToPlay = input.BestLowerFallback };

            return new CastleCardSelectionResult { Decision = CastleCardDecision.Skip, TypeIdToCancel = 0, TypeIdToPlay = 0 };
        }

        /// <summary>
        /// The returned array is ordered Last Stand, Surprise Attack, Desperate Defence, and it is
        /// empty when none qualify.
        /// </summary>
        public static int[] SelectSpamCards(SpamCardSelectionInput input)
        {
            var result = new List<int>();

            if (input.UseLastStand && input.SelectedLastStand > 0 && input.LastStandInProfile)
                result.Add(input.SelectedLastStand);

            if (input.UseSurpriseAttack && input.SelectedSurpriseAttack > 0 && input.SurpriseAttackInProfile)
                result.Add(input.SelectedSurpriseAttack);

            // Desperate Defence has no selection input and always uses the fixed id from
            // SpamCardSelectionInput.
            if (input.UseDesperateDefence && input.DesperateDefenceInProfile)
                result.Add(SpamCardSelectionInput.DesperateDefenceTypeId);

            return result.ToArray();
        }
    }
}
