/*
 * Turns a repair input record into a decision record, field for field, which CastleRepairShell
 * then acts on. The planner does not check presets, so a restore flag can be true while its preset
 * is null.
 */
namespace GothBot.Core.CastleRepair
{
    /// <summary>
    /// Inputs for castle repair planning.
    /// </summary>
    public sealed record CastleRepairInput
    {
        /// <summary>
        /// This is the only source of ShouldAutoRepair in Plan.
        /// </summary>
        public bool CastleIsDamaged { get; init; }
        public bool RestoreCastleEnabled { get; init; }
        public string? CastlePreset { get; init; }
        public bool RestoreTroopsEnabled { get; init; }
        public string? TroopPreset { get; init; }
    }

    /// <summary>
    /// Decisions produced by the castle repair planner.
    /// </summary>
    public sealed record CastleRepairOps
    {
        public bool ShouldAutoRepair { get; init; }
        public bool ShouldRestoreCastle { get; init; }
        public string? CastlePreset { get; init; }
        public bool ShouldRestoreTroops { get; init; }
        public string? TroopPreset { get; init; }

        // True if at least one action was decided.
        public bool HasAnyAction => ShouldAutoRepair || ShouldRestoreCastle || ShouldRestoreTroops;
    }

    /// <summary>
    /// Pure decision logic for castle repair. No I/O, no game state.
    /// </summary>
    public static class CastleRepairPlanner
    {
        public static CastleRepairOps Plan(CastleRepairInput input)
        {
            // Each decision copies one input. Auto-repair comes from the damage flag alone, with
            // no enable setting consulted here, and restore flags pass through unchanged.
            return new CastleRepairOps
            {
                ShouldAutoRepair   = input.CastleIsDamaged,
                ShouldRestoreCastle = input.RestoreCastleEnabled,
                CastlePreset        = input.CastlePreset,
                ShouldRestoreTroops = input.RestoreTroopsEnabled,
                TroopPreset         = input.TroopPreset
            };
        }
    }
}
