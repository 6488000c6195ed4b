namespace GothBot.Core.Automation
{
    /// <summary>How a scenario step is handled when a run resumes.</summary>
    public enum ResumeDisposition { Advance, Resume, ReconcileThenResume, RequireHumanReview }

    /// <summary>How safe a scenario step is to repeat.</summary>
    public enum ScenarioStepKind { ReadOnlyProbe, IdempotentMutation, NonIdempotentMutation }

    /// <summary>Risk of a live action; only Irreversible always needs an approval token.</summary>
    public enum LiveRiskTier { Reversible, Irreversible }
}
