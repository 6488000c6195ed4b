/*
 * Gates a castle boost sweep for one effect family per cycle from a caller-built snapshot, and
 * narrows the village list to those with a running long build. Decide checks card availability,
 * then spare count, then villages, and returns the first failing reason. So a cycle with no card
 * reports NoCardAvailable even when spares are also short.
 */
using System.Linq;

namespace GothBot.Core.CastleBoost
{
    /// <summary>
    /// One village's construction state, as snapshotted by the caller.
    /// </summary>
    public sealed class CastleVillageQualification
    {
        /// <summary>Village id.</summary>
        public required int VillageId { get; init; }
        /// <summary>Strategy: village is configured for castle boost.</summary>
        public required bool IsQualified { get; init; }
        /// <summary>Strategy: the global boost flag.</summary>
        public required bool GlobalEnabled { get; init; }
        /// <summary>Strategy order index.</summary>
        public required int Order { get; init; }
        /// <summary>A long build is running at snapshot time.</summary>
        public required bool HasLongConstruction { get; init; }
        /// <summary>Human label for logs.</summary>
        public string? Label { get; init; }
    }

    /// <summary>
    /// Overall detection outcome for one effect family in one cycle.
    /// </summary>
    public enum CastleBoostDecision
    {
        /// <summary>Neither the active card nor a castle-profile card exists.</summary>
        NoCardAvailable,
        /// <summary>Fewer than 2 spares total.</summary>
        InsufficientSpares,
        /// <summary>No village with a running long build.</summary>
        NoQualifyingVillages,
        /// <summary>Card available, enough spares, and ≥1 qualifying village — caller proceeds.</summary>
        Proceed
    }

    /// <summary>
    /// Pure decision logic for Castle Boost sweep gating. No I/O, no game
    /// state.
    /// </summary>
    public static class CastleBoostDetectionPlanner
    {
        /// <summary>
        /// Decides whether a sweep should proceed, or skip the whole family
        /// this cycle with a specific reason.
        /// </summary>
        public static CastleBoostDecision Decide(CastleBoostDetectionInput input)
        {
            // Either an active card or one in the castle profile is enough to continue.
            if (!input.IsCardActive && !input.IsCardInProfile)
                return CastleBoostDecision.NoCardAvailable;
            // A count of exactly 2 passes, while 0 or 1 stops here.
            if (input.SpareCount < 2)
                return CastleBoostDecision.InsufficientSpares;
            // Only HasLongConstruction is looked at here; IsQualified, GlobalEnabled and Order do
            // not affect this decision or the filter below.
            if (!input.Villages.Any(v => v.HasLongConstruction))
                return CastleBoostDecision.NoQualifyingVillages;
            return CastleBoostDecision.Proceed;
        }

        /// <summary>
        /// Filters villages to ones with a running long build.
        /// </summary>
        public static CastleVillageQualification[] FilterQualifyingVillages(
            CastleVillageQualification[] villages)
        {
            // Returns a new array in input order, empty when no village qualifies, so the caller
            // gets the same set that Decide tested.
            return System.Array.FindAll(villages, v => v.HasLongConstruction);
        }
    }
}
