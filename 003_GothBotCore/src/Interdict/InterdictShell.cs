/*
 * Asks InterdictPlanner for a plan for one village and carries it out through the supplied
 * actions. When the plan calls for both steps, monks are recruited before the interdict is sent.
 */
using System;

namespace GothBot.Core.Interdict
{
    /// <summary>
    /// Shell that applies InterdictPlanner decisions to IInterdictActions.
    /// </summary>
    public static class InterdictShell
    {
        public static void Run(VillageInterdictState state, InterdictConfig config, IInterdictActions actions)
        {
            var plan = InterdictPlanner.Plan(state, config);
            switch (plan)
            {
                case InterdictPlan.RecruitThenSend both:
                    actions.RecruitMonks(state.VillageId, both.Recruit);
                    actions.SendInterdict(state.VillageId, both.SendCount);
                    break;
                case InterdictPlan.Send send:
                    actions.SendInterdict(state.VillageId, send.Count);
                    break;
                // Any other plan type leads to no action calls.
                default:
                    break;
            }
        }
    }
}
