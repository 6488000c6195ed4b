namespace GothBot.Core.Spin
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface ISpinActions
    {
        void SpinTier(int tier, int count);
    }
}
