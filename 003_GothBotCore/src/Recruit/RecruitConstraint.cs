namespace GothBot.Core.Recruit
{
    /// <summary>The first limit that binds a recruit batch.</summary>
    public enum RecruitConstraint { NoDeficit, FullDeficit, Workers, Space, CommandCap, Gold, WeaponStock }

    /// <summary>Handed in by the library's caller.</summary>
    public interface IRecruitActions
    {
        void MakeTroops(int villageId, int troopType, int count);
    }
}
