/*
 * Load check result; None is zero, so it is the default value.
 */
namespace GothBot.Core.Jammer
{
    public enum DankJammerLoadIssue { None, NoTarget, NoArmyCount }
}
