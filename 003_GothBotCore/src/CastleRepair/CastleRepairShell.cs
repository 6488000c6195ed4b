/*
 * Runs the repair plan against a caller-supplied action interface in a fixed order: auto-repair,
 * then castle restore, then troop restore. It returns the plan regardless of which actions ran.
 */
namespace GothBot.Core.CastleRepair
{
    /// <summary>
    /// Thin orchestrator: Plan → execute via ICastleRepairActions.
    /// </summary>
    public static class CastleRepairShell
    {
        public static CastleRepairOps Run(
            int villageId,
            CastleRepairInput input,
            ICastleRepairActions actions)
        {
            var ops = CastleRepairPlanner.Plan(input);

            if (ops.ShouldAutoRepair)
                actions.AutoRepair(villageId);

            // A restore flagged without a preset is skipped silently, yet the returned ops still
            // report it as decided.
            if (ops.ShouldRestoreCastle && ops.CastlePreset != null)
                actions.RestoreCastle(villageId, ops.CastlePreset);

            if (ops.ShouldRestoreTroops && ops.TroopPreset != null)
                actions.RestoreTroops(villageId, ops.TroopPreset);

            return ops;
        }
    }
}
