namespace GothBot.Core.AutoFarm
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface IAutoFarmActions
    {
        void LaunchAttack(int fromVillageId, int toVillageId);
    }
}
