/*
 * Runs the planner and sends one MakeTroops call only when the count is positive. The binding
 * constraint is dropped, and only the count is returned.
 */
namespace GothBot.Core.Recruit;

public static class RecruitShell
{
    /// <summary>
    /// Calculates the recruit count and issues the troop command. Returns the
    /// count issued (0 means no action taken).
    /// </summary>
    public static int Run(int villageId, int troopTypeCode, RecruitInput input, IRecruitActions actions)
    {
        var decision = RecruitPlanner.Calculate(input);
        if (decision.Count > 0)
        {
            actions.MakeTroops(villageId, troopTypeCode, decision.Count);
        }

        return decision.Count;
    }
}
