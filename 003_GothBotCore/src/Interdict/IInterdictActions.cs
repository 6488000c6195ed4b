namespace GothBot.Core.Interdict
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface IInterdictActions
    {
        void RecruitMonks(int villageId, int count);
        void SendInterdict(int villageId, int count);
    }
}
