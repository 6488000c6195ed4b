/*
 * Turns per-tier ticket counts into spin calls. SpinPlanner builds an ascending list of tier and
 * count steps from the input array, and SpinShell runs the planner, then calls SpinTier once per
 * step in that order.
 */
namespace GothBot.Core.Spin
{
    /// <summary>
    /// One step of a spin plan: a ticket tier and how many tickets to spin at it.
    /// </summary>
    public sealed record SpinTierPlan
    {
        /// <summary>0-based tier index, spun in ascending order.</summary>
        public int Tier { get; set; }

        /// <summary>Tickets to spin at this tier.</summary>
        public int Count { get; set; }
    }

    /// <summary>
    /// Inputs to the tier planner.
    /// </summary>
    public sealed record SpinInput
    {
        /// <summary>Ticket count per tier, 0-based.</summary>
        public int[] TicketCounts { get; set; } = System.Array.Empty<int>();
    }

    /// <summary>
    /// Pure spin-ticket plan: reads TicketCounts in, returns the tier plan out
    /// in ascending tier order. Tiers with zero tickets are skipped.
    /// </summary>
    public static class SpinPlanner
    {
        public static SpinTierPlan[] Plan(SpinInput input)
        {
            // Capacity is the array length, the most steps the plan can hold.
            var plan = new System.Collections.Generic.List<SpinTierPlan>(input.TicketCounts.Length);
            for (var tier = 0; tier < input.TicketCounts.Length; tier++)
            {
                var count = input.TicketCounts[tier];
                // Zero and negative counts are both dropped; for example, TicketCounts {3, 0, 2}
                // gives the steps (0, 3) and (2, 2).
                if (count > 0)
                {
                    plan.Add(new SpinTierPlan { Tier = tier, Count = count });
                }
            }
            return plan.ToArray();
        }
    }

    /// <summary>
    /// Executes a spin plan against an ISpinActions. The planner itself is
    /// pure (tickets in, tier plan out); this is the thin executor that
    /// actually performs the spin calls.
    /// </summary>
    public static class SpinShell
    {
        /// <returns>How many tier-spins were performed.</returns>
        public static int Run(SpinInput input, ISpinActions actions)
        {
            var plan = SpinPlanner.Plan(input);
            foreach (var step in plan)
            {
                // Each step is one call that carries the whole count for its tier.
                actions.SpinTier(step.Tier, step.Count);
            }
            // Returns the number of steps, not the total tickets; for {3, 0, 2} that is 2, while 5
            // tickets are spun.
            return plan.Length;
        }
    }
}
