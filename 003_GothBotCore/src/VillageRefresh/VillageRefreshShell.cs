/*
 * Runs the plan chosen by VillageRefreshPlanner.Plan by calling exactly one action for the
 * village, then returns that plan to the caller.
 */
namespace GothBot.Core.VillageRefresh
{
    public static class VillageRefreshShell
    {
        public static RefreshPlan Run(int villageId, RefreshContext context, IVillageRefreshActions actions)
        {
            RefreshPlan plan = VillageRefreshPlanner.Plan(context);
            switch (plan)
            {
                case RefreshPlan.FullBuild:
                    actions.FullBuild(villageId);
                    break;
                case RefreshPlan.NumbersOnly:
                    actions.NumbersOnly(villageId);
                    break;
                // DataOnly and any other plan value land here.
                default:
                    actions.DataOnly(villageId);
                    break;
            }

            return plan;
        }
    }
}
