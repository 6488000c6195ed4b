/*
 * Immutable record of a source village, an army index and a base travel time, compared by value.
 */
using System;

namespace GothBot.Core.Bombs
{
    public sealed record LaunchCandidate(long SourceVillageId, long ArmyIndex, TimeSpan BaseTravel);
}
