namespace GothBot.Core.CastleRepair
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface ICastleRepairActions
    {
        void AutoRepair(int villageId);
        void RestoreCastle(int villageId, string preset);
        void RestoreTroops(int villageId, string preset);
    }
}
