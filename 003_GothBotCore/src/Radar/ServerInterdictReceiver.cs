/*
 * Holds the data shapes and decision logic for acting on an attack the server nominated. A lookup
 * of the client's own radar cache yields a LocalArmyLookupResult, which Evaluate turns into a
 * dispatch-or-skip decision. The checks run in a fixed order: army seen locally, village
 * protected, then RadarInterdictFilter, so dispatch needs all three. Only the first kind of skip
 * is a timing matter; the other two mark a disagreement between the server's view and the local
 * one.
 */
using System;

namespace GothBot.Core.Radar
{
    /// <summary>
    /// Typed payload from the server interdict signal. Business/VO layer for the
    /// wire projection; no IO, no VillageInterdictState mutation.
    /// </summary>
    public sealed record ServerInterdictSignalPayload
    {
        public long AttackId { get; init; }
        public long TargetVillageId { get; init; }
        public int AttackerId { get; init; }
        public string AttackerName { get; init; }
        public long SourceVillageId { get; init; }
        /// <summary>AttackTypeEnum name (Capture, Raze, ...) or numeric string, as in radar XML.</summary>
        public string AttackType { get; init; }
        /// <summary>Server-derived troop total (warrior attacker path). Snapshot only — not an authority.</summary>
        public int? Troops { get; init; }
        public DateTime? ArrivesAt { get; init; }
    }

    /// <summary>
    /// Result of a local radar-cache lookup for an incoming server interdict signal.
    /// <see cref="FilterInput"/> is null when the army is not (yet) present locally.
    /// </summary>
    public sealed record LocalArmyLookupResult
    {
        public bool Found { get; init; }
        /// <summary>
        /// A null value is treated by Evaluate the same as Found being false.
        /// </summary>
        public RadarInterdictInput? FilterInput { get; init; }
        public int LocalTargetVillageId { get; init; }
        public bool IsProtected { get; init; }

        /// <summary>
        /// Every other field keeps its default, so IsProtected is false and LocalTargetVillageId is
        /// 0.
        /// </summary>
        public static LocalArmyLookupResult NotFound() => new() { Found = false };

        public static LocalArmyLookupResult FoundAt(int targetVillageId, RadarInterdictInput filterInput, bool isProtected)
        {
            return new LocalArmyLookupResult
            {
                Found = true,
                LocalTargetVillageId = targetVillageId,
                FilterInput = filterInput,
                IsProtected = isProtected,
            };
        }
    }

    /// <summary>Outcome of evaluating an independently observed local army state for a server signal.</summary>
    public sealed record ServerInterdictReceiverDecision
    {
        public bool ShouldDispatch { get; init; }
        public string? SkipReason { get; init; }
        /// <summary>
        /// True when the skip is a server-vs-local security disagreement that warrants an operator
        /// alert (e.g. local filter / protection rejects a village the server asserted a threat on).
        /// False for "not yet observed" timing skips and for successful dispatch.
        /// </summary>
        public bool IsSecurityDivergence { get; init; }
    }

    /// <summary>
    /// Pure local-observation receiver for server interdict signals. The server only nominates; dispatch is
    /// allowed only after this same-client evaluation of locally observed army state and the radar
    /// filter. No network, XML, or win state is involved here.
    /// </summary>
    public static class ServerInterdictReceiver
    {
        /// <summary>
        /// These strings are returned as SkipReason, so callers can compare against them to tell
        /// the skip causes apart.
        /// </summary>
        public const string ReasonArmyNotFoundLocally = "army not found locally (not yet independently observed)";
        public const string ReasonVillageNotProtected = "target village is not interdict-protected under the current radar settings";

        /// <summary>
        /// Protection-only overload that skips the army lookup and the radar filter, so a protected
        /// village always dispatches and an unprotected one is reported as a divergence.
        /// </summary>
        public static ServerInterdictReceiverDecision Evaluate(bool isProtected)
        {
            if (!isProtected)
            {
                return new ServerInterdictReceiverDecision
                {
                    ShouldDispatch = false,
                    SkipReason = ReasonVillageNotProtected,
                    IsSecurityDivergence = true,
                };
            }

            return new ServerInterdictReceiverDecision { ShouldDispatch = true };
        }

        public static ServerInterdictReceiverDecision Evaluate(LocalArmyLookupResult lookup)
        {
            // Checked first so that a not-yet-seen army is a plain timing skip rather than an
            // alert, even when the village is also unprotected.
            if (!lookup.Found || lookup.FilterInput == null)
            {
                return new ServerInterdictReceiverDecision
                {
                    ShouldDispatch = false,
                    SkipReason = ReasonArmyNotFoundLocally,
                    IsSecurityDivergence = false,
                };
            }

            // Protection is checked before the filter, so an unprotected village reports this
            // reason whatever the filter would have said.
            if (!lookup.IsProtected)
            {
                return new ServerInterdictReceiverDecision
                {
                    ShouldDispatch = false,
                    SkipReason = ReasonVillageNotProtected,
                    IsSecurityDivergence = true,
                };
            }

            var radar = RadarInterdictFilter.Evaluate(lookup.FilterInput);
            // The filter's own skip reason is passed through, so the caller sees which radar rule
            // rejected the server's nomination.
            if (!radar.ShouldInterdict)
            {
                return new ServerInterdictReceiverDecision
                {
                    ShouldDispatch = false,
                    SkipReason = radar.SkipReason,
                    IsSecurityDivergence = true,
                };
            }

            return new ServerInterdictReceiverDecision { ShouldDispatch = true };
        }
    }
}
