namespace GothBot.Core.Recruit
{
    /// <summary>The first limit that binds a recruit batch.</summary>
    public enum RecruitConstraint { NoDeficit, FullDeficit, Workers, Space, CommandCap, Gold, WeaponStock }
}
