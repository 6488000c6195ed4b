/*
 * Decides which tracked attacks to cancel. The planner checks a force flag, then elapsed time
 * against the interval less five seconds, then whether the target's protection is still active,
 * and reports the first rule that fires. The shell runs the planner on each army's own input,
 * calls IAutoFapActions.CancelAttack for each army that should go, and counts the calls. Time
 * arrives as plain values, so no clock is read.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.AutoFap
{
    /// <summary>
    /// Inputs for the AutoFap attack-cancel decision. Elapsed time is a plain seconds count
    /// rather than a raw DateTime, which keeps the planner deterministic and testable.
    /// </summary>
    public sealed record AutoFapCancelInput
    {
        /// <summary>Seconds elapsed since the attack was launched; the caller computes it once.</summary>
        public double ElapsedSeconds { get; set; }

        /// <summary>Settings-configured cancel interval in seconds -- there's no fixed default;
        /// the caller supplies it explicitly. An attack is cancelled once ElapsedSeconds reaches
        /// this value minus 5 seconds.</summary>
        public double IntervalCancelAttacks { get; set; }

        /// <summary>The target village's protection end time -- defaults to DateTime.MinValue,
        /// i.e. "already expired" / no active protection.</summary>
        public DateTime ProtectTimeEnd { get; set; }

        /// <summary>Reference time the protection end is compared against. Defaults to
        /// DateTime.MinValue -- callers always set this explicitly.</summary>
        public DateTime UtcNow { get; set; }

        /// <summary>Cancels unconditionally -- checked before every time/protection condition.</summary>
        public bool ForceCancel { get; set; }
    }

    /// <summary>
    /// ShouldCancel is true exactly when Reason is anything other than NoCancel.
    /// </summary>
    public sealed record AutoFapCancelDecision
    {
        public bool ShouldCancel { get; set; }

        /// <summary>Which rule fired, for readable logging. NoCancel means every guard said
        /// "hold off" — the target wasn't protected, the interval hadn't elapsed, and no
        /// force flag was set.</summary>
        public CancelReason Reason { get; set; }
    }

    /// <summary>
    /// Because the first matching guard wins, a forced cancel on a protected target still reports
    /// ForceCancel.
    /// </summary>
    public enum CancelReason
    {
        NoCancel,
        ForceCancel,
        TimeExpired,
        TargetProtected,
    }

    /// <summary>
    /// Pure decision core of AutoFAP: evaluates the three cancel guards in order —
    /// (1) force cancel, (2) time elapsed >= IntervalCancelAttacks - 5s, (3) target still
    /// protected (ProtectTimeEnd > UtcNow). A force cancel is checked first and
    /// short-circuits the other two.
    /// </summary>
    public static class AutoFapCancelPlanner
    {
        public static AutoFapCancelDecision Evaluate(AutoFapCancelInput input)
        {
            // Checked first, so it wins even when the other inputs would hold off.
            if (input.ForceCancel)
                return new AutoFapCancelDecision { ShouldCancel = true, Reason = CancelReason.ForceCancel };

            // This fires five seconds early: with an interval of 60, an elapsed time of 55 cancels
            // and 54.9 does not. With the default interval of 0, any elapsed time of -5 or more
            // cancels.
            if (input.ElapsedSeconds >= input.IntervalCancelAttacks - 5)
                return new AutoFapCancelDecision { ShouldCancel = true, Reason = CancelReason.TimeExpired };

            // Protection must end strictly after UtcNow; both default to DateTime.MinValue, which
            // compare equal, so an unset pair never fires this rule.
            if (input.ProtectTimeEnd > input.UtcNow)
                return new AutoFapCancelDecision { ShouldCancel = true, Reason = CancelReason.TargetProtected };

            return new AutoFapCancelDecision { ShouldCancel = false, Reason = CancelReason.NoCancel };
        }
    }

    /// <summary>
    /// One tracked attack's cancel-planner state, pulled into a standalone shape so the
    /// shell's loop is decoupled from the rest of the army and village data.
    /// </summary>
    public sealed record AutoFapArmy
    {
        /// <summary>The army id passed to the cancel call.</summary>
        public long ArmyId { get; set; }

        /// <summary>The cancel-planner inputs for this army's launch. Starts as a fresh
        /// AutoFapCancelInput with its own defaults -- callers populate the fields that
        /// matter for their scenario.</summary>
        public AutoFapCancelInput CancelInput { get; set; } = new AutoFapCancelInput();
    }

    /// <summary>
    /// Walks every tracked attack, evaluates the shared cancel planner against each one's
    /// own inputs, and cancels each one that trips a guard.
    /// Returns the count of attacks actually cancelled so a caller (or test) can assert
    /// both the positive case (expired/forced) and the negative control (still within
    /// interval and not protected).
    /// </summary>
    public static class AutoFapCancelShell
    {
        /// <summary>
        /// Armies are evaluated in enumeration order, one CancelAttack call per entry, so a
        /// repeated ArmyId is cancelled once per entry. An exception from CancelAttack stops the
        /// loop after earlier cancels have already been issued.
        /// </summary>
        public static int Run(IEnumerable<AutoFapArmy> armies, IAutoFapActions actions)
        {
            int cancelled = 0;
            foreach (var army in armies)
            {
                if (AutoFapCancelPlanner.Evaluate(army.CancelInput).ShouldCancel)
                {
                    actions.CancelAttack(army.ArmyId);
                    cancelled++;
                }
            }
            return cancelled;
        }
    }

    /// <summary>
    /// Inputs for the prey-eligibility guard: the target's protection end time, whether it
    /// has already been sent to, and the reference time.
    /// </summary>
    public sealed record AutoFapPreyEligibilityInput
    {
        /// <summary>The target village's protection end time -- defaults to
        /// DateTime.MinValue, i.e. "already expired" / no active protection.</summary>
        public System.DateTime ProtectTimeEnd { get; set; }

        /// <summary>True means this target has already been sent to by the current sweep.</summary>
        public bool WasSent { get; set; }

        /// <summary>Reference time the decision is made against.</summary>
        public System.DateTime UtcNow { get; set; }
    }
}
