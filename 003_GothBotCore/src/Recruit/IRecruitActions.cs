namespace GothBot.Core.Recruit
{
    /// <summary>Handed in by the library's caller.</summary>
    public interface IRecruitActions
    {
        void MakeTroops(int villageId, int troopType, int count);
    }
}
