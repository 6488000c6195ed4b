/*
 * Two-member enum; OwnGarrison is zero, so it is the default.
 */
namespace GothBot.Core.Defence
{
    public enum TroopSource { OwnGarrison, Reinforcement }
}
