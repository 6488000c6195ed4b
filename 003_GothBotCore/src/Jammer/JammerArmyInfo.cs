/*
 * Holds one army's display label, empty by default, and its launch time.
 */
using System;
namespace GothBot.Core.Jammer
{
    public sealed record JammerArmyInfo
    {
        public string Label { get; set; } = "";
        public DateTime LaunchTime { get; set; }
    }
}
