/*
 * Automatic repair needs both flags true, while manual repair needs only the enabled flag.
 */
namespace GothBot.Core.CastleRepair
{
    public static class CastleRepairGate
    {
        public static bool IsAutoRepairAllowed(bool enabled, bool repairOnAIAttacks)
            => enabled && repairOnAIAttacks;

        public static bool IsManualRepairAllowed(bool enabled)
            => enabled;
    }
}
