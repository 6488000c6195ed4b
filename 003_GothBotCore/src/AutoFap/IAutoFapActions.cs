namespace GothBot.Core.AutoFap
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface IAutoFapActions
    {
        void CancelAttack(long armyId);
    }
}
