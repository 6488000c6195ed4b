namespace GothBot.Core.Cards
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface IProfileCardPlayActions
    {
        void Play(ProfileCardPlayRequest request, System.Action<ProfileCardPlayResult> callback);
    }
}
