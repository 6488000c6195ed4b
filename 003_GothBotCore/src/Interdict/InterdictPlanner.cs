/*
 * Decides for one village whether an interdict tick skips it, sends monks from home, or recruits
 * first and then sends. The decision uses a snapshot of that village's monks and a config, and
 * faith points are checked before any monk count.
 */
using System;
namespace GothBot.Core.Interdict
{
    /// <summary>Snapshot of one village's monk state, gathered per interdict tick before calling Plan. Pure data so the decision logic can be exercised without a live game.</summary>
    public sealed class VillageInterdictState
    {
        public int VillageId { get; set; }
        public int MonksAtHome { get; set; }
        public int MonksTraveling { get; set; }
        public bool FaithPointsOk { get; set; }
        public int RecruitableNow { get; set; }
    }
    public sealed class InterdictConfig
    {
        public int NeededMonks { get; set; }
        public bool AllowHireMonks { get; set; }
    }
    /// <summary>What the interdict tick should do for one village. Skip carries the human-readable reason.</summary>
    public abstract record InterdictPlan
    {
        public sealed record Skip(string Reason) : InterdictPlan;
        public sealed record Send(int Count) : InterdictPlan;
        public sealed record RecruitThenSend(int Recruit, int SendCount) : InterdictPlan;
    }
    public static class InterdictPlanner
    {
        public static InterdictPlan Plan(VillageInterdictState s, InterdictConfig c)
        {
            if (!s.FaithPointsOk) return new InterdictPlan.Skip("not enough faith points");
            int needed = c.NeededMonks;
            // When enough monks are at home, exactly the needed number is sent and any surplus
            // stays home.
            if (s.MonksAtHome >= needed) return new InterdictPlan.Send(needed);
            int shortfall = needed - s.MonksAtHome;
            if (c.AllowHireMonks && s.RecruitableNow > 0)
            {
                // Example: needed 10, 4 at home and 3 recruitable hires 3 and sends 7, so the
                // batch can still fall short of the target.
                int hire = Math.Min(shortfall, s.RecruitableNow);
                return new InterdictPlan.RecruitThenSend(hire, s.MonksAtHome + hire);
            }
            // When hiring is off or nobody can be recruited, every monk at home goes out even
            // though that is fewer than needed.
            if (s.MonksAtHome > 0) return new InterdictPlan.Send(s.MonksAtHome);
            return new InterdictPlan.Skip("no monks and cannot recruit");
        }
    }
}
