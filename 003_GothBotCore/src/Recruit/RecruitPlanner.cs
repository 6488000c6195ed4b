/*
 * Turns a troop shortfall into a recruit count by clamping it against each resource limit and
 * reporting which limit last cut it down. Calculate reads only its input and builds a new
 * decision, so it keeps no shared state and calls can come in any order.
 */
namespace GothBot.Core.Recruit;

public sealed record RecruitInput
{
    public int Target { get; set; }
    public int Current { get; set; }
    public int SpareWorkers { get; set; }
    public int SpaceAvailable { get; set; }
    public int SpaceCost { get; set; }
    public int CommandCapRemaining { get; set; }
    public int AvailableGold { get; set; }
    public int UnitCost { get; set; }
    public int WeaponStock { get; set; }
}

public sealed record RecruitDecision
{
    public int Count { get; set; }
    public RecruitConstraint BindingConstraint { get; set; }
}

/// <summary>
/// Pure arithmetic: deficit, then each cap in fixed order
/// (Workers, Space, CommandCap, Gold, WeaponStock), strict less-than for
/// the binding update so ties keep the earlier constraint.
/// </summary>
public static class RecruitPlanner
{
    public static RecruitDecision Calculate(RecruitInput input)
    {
        var deficit = input.Target - input.Current;
        // A target already met or exceeded returns before any cap is read, so no cap is ever
        // reported as binding in that case.
        if (deficit <= 0)
        {
            return new RecruitDecision { Count = 0, BindingConstraint = RecruitConstraint.NoDeficit };
        }

        var count = deficit;
        var constraint = RecruitConstraint.FullDeficit;

        if (count > input.SpareWorkers)
        {
            count = input.SpareWorkers;
            constraint = RecruitConstraint.Workers;
        }

        // Integer division floors, so 500 space at cost 10 allows 50 units; a zero or negative
        // cost gives a cap of 0 instead of dividing by zero.
        var space = input.SpaceCost > 0 ? input.SpaceAvailable / input.SpaceCost : 0;
        if (count > space)
        {
            count = space;
            constraint = RecruitConstraint.Space;
        }

        if (count > input.CommandCapRemaining)
        {
            count = input.CommandCapRemaining;
            constraint = RecruitConstraint.CommandCap;
        }

        // Example: target 100, current 40, 80 workers, space 50, command cap 70, then 1000 gold at
        // unit cost 25 allows 40, so Gold becomes binding at 40.
        var affordable = input.UnitCost > 0 ? input.AvailableGold / input.UnitCost : 0;
        if (count > affordable)
        {
            count = affordable;
            constraint = RecruitConstraint.Gold;
        }

        if (count > input.WeaponStock)
        {
            count = input.WeaponStock;
            constraint = RecruitConstraint.WeaponStock;
        }

        // Negative inputs can push count below zero; it is then reported as 0 but keeps the
        // constraint that drove it there.
        if (count <= 0)
        {
            return new RecruitDecision { Count = 0, BindingConstraint = constraint };
        }

        return new RecruitDecision { Count = count, BindingConstraint = constraint };
    }
}
