/*
 * Gates live automation by checking one proposed action against a per-account policy: identity,
 * allowlisted source villages and per-action cost caps. Irreversible or cross-player actions also
 * need an approval token. Separately, it accepts only loopback HTTP mock endpoints and maps an
 * interrupted scenario step to its handling on resume, with each check reporting a SafetyDecision
 * and reason.
 */
namespace GothBot.Core.Automation
{
    /// <summary>
    /// Immutable description of one proposed action; AuthorizeLive reads every value except
    /// ActionId.
    /// </summary>
    public sealed class LiveActionRequest
    {
        public LiveActionRequest(
            string actionId,
            LiveRiskTier riskTier,
            string playerName,
            string worldName,
            int villageId,
            int resourceCost,
            int troopCost,
            int premiumCost,
            bool affectsOtherPlayers,
            string approvalToken)
        {
            ActionId = actionId; RiskTier = riskTier; PlayerName = playerName;
            WorldName = worldName; VillageId = villageId;
            ResourceCost = resourceCost; TroopCost = troopCost; PremiumCost = premiumCost;
            AffectsOtherPlayers = affectsOtherPlayers; ApprovalToken = approvalToken;
        }

        public string ActionId { get; }
        public LiveRiskTier RiskTier { get; }
        public string PlayerName { get; }
        public string WorldName { get; }
        public int VillageId { get; }
        public int ResourceCost { get; }
        public int TroopCost { get; }
        public int PremiumCost { get; }
        public bool AffectsOtherPlayers { get; }
        public string ApprovalToken { get; }
    }

    /// <summary>
    /// Setters are private, so SafeDefault is the shown way to configure a policy; a bare
    /// instance's empty allowlist makes AuthorizeLive reject every request.
    /// </summary>
    public sealed class LiveRunPolicy
    {
        public string PlayerName { get; private set; } = string.Empty;
        public string WorldName { get; private set; } = string.Empty;
        public System.Collections.Generic.ISet<int> AllowedVillageIds { get; private set; }
            = new System.Collections.Generic.HashSet<int>();
        public int MaxResourceCostPerAction { get; private set; }
        public int MaxTroopCostPerAction { get; private set; }
        public int MaxPremiumCostPerAction { get; private set; }

        /// <summary>
        /// Caps allow up to 1000 resources and 50 troops per action, and a premium cap of 0 refuses
        /// any positive premium cost. Village ids are copied into a new set, so duplicates
        /// collapse.
        /// </summary>
        public static LiveRunPolicy SafeDefault(
            string playerName,
            string worldName,
            System.Collections.Generic.IEnumerable<int> allowedVillageIds)
        {
            return new LiveRunPolicy
            {
                PlayerName = playerName,
                WorldName = worldName,
                AllowedVillageIds = new System.Collections.Generic.HashSet<int>(allowedVillageIds),
                MaxResourceCostPerAction = 1000,
                MaxTroopCostPerAction = 50,
                MaxPremiumCostPerAction = 0
            };
        }
    }

    public sealed class SafetyDecision
    {
        public SafetyDecision(bool allowed, string reason) { Allowed = allowed; Reason = reason; }
        public bool Allowed { get; }
        public string Reason { get; }
    }

    public static class AutomationSafetyPolicy
    {
        /// <summary>
        /// Checks run in order and the first failure's reason is returned, so an https address to
        /// localhost fails on scheme before loopback is considered.
        /// </summary>
        public static SafetyDecision ValidateMockEndpoint(string endpoint)
        {
            if (!System.Uri.TryCreate(endpoint, System.UriKind.Absolute, out var uri))
                return new SafetyDecision(false, "Mock endpoint is not an absolute URI.");

            if (!string.Equals(uri.Scheme, System.Uri.UriSchemeHttp, System.StringComparison.OrdinalIgnoreCase))
                return new SafetyDecision(false, "Mock endpoint must use loopback HTTP.");

            if (!uri.IsLoopback)
                return new SafetyDecision(false, "Mock endpoint is not loopback.");

            return new SafetyDecision(true, "Loopback mock endpoint accepted.");
        }

        /// <summary>
        /// The first failing rule decides the reason, in this order: identity, allowlist, resource,
        /// troop and premium budgets, then approval. Names are compared ordinally, so a difference
        /// only in case is a mismatch.
        /// </summary>
        public static SafetyDecision AuthorizeLive(LiveRunPolicy policy, LiveActionRequest request)
        {
            if (!string.Equals(policy.PlayerName, request.PlayerName, System.StringComparison.Ordinal) ||
                !string.Equals(policy.WorldName, request.WorldName, System.StringComparison.Ordinal))
                return new SafetyDecision(false, "Dedicated test-account identity or world mismatch.");

            if (!policy.AllowedVillageIds.Contains(request.VillageId))
                return new SafetyDecision(false, "Source village is not allowlisted.");

            // Each budget is inclusive from 0 to the cap, and negative costs are refused too;
            // under SafeDefault a resource cost of 1000 passes and 1001 fails.
            if (request.ResourceCost < 0 || request.ResourceCost > policy.MaxResourceCostPerAction)
                return new SafetyDecision(false, "Resource budget exceeded.");

            if (request.TroopCost < 0 || request.TroopCost > policy.MaxTroopCostPerAction)
                return new SafetyDecision(false, "Troop budget exceeded.");

            if (request.PremiumCost < 0 || request.PremiumCost > policy.MaxPremiumCostPerAction)
                return new SafetyDecision(false, "Premium budget exceeded.");

            // Irreversible or cross-player actions require a fresh human approval token.
            if (request.RiskTier == LiveRiskTier.Irreversible || request.AffectsOtherPlayers)
            {
                // Only presence is checked: any non-blank token passes, and other risk tiers that
                // affect no other player skip this check.
                if (string.IsNullOrWhiteSpace(request.ApprovalToken))
                    return new SafetyDecision(false, "Fresh human approval is required for this action.");
            }

            return new SafetyDecision(true, "Live action is within the configured safety envelope.");
        }

        // Decides how a step is handled when a run is resumed, depending on whether its
        // completion was recorded and how safe it is to repeat.
        public static ResumeDisposition DecideResume(ScenarioStepKind kind, bool completionRecorded)
        {
            // A recorded completion wins regardless of step kind.
            if (completionRecorded)
                return ResumeDisposition.Advance;

            // With no record, read-only probes simply rerun, idempotent mutations are reconciled
            // first, and non-idempotent or unrecognised kinds go to human review.
            return kind switch
            {
                ScenarioStepKind.ReadOnlyProbe        => ResumeDisposition.Resume,
                ScenarioStepKind.IdempotentMutation   => ResumeDisposition.ReconcileThenResume,
                ScenarioStepKind.NonIdempotentMutation => ResumeDisposition.RequireHumanReview,
                _                                      => ResumeDisposition.RequireHumanReview
            };
        }
    }
}
