/*
 * Decides whether an incoming attack should be skipped because its source village or attacking
 * player is on an ignore list, and gives the first matching reason.
 */
using System.Collections.Generic;

namespace GothBot.Core.Radar;

public sealed record RadarInterdictExclusionDecision
{
    public bool ShouldIgnore { get; init; }
    public string? Reason { get; init; }
}

public static class RadarInterdictExclusions
{
    public const string ReasonIgnoredVillage = "source village is ignored";
    public const string ReasonIgnoredPlayer = "attacking player is ignored";

    public static RadarInterdictExclusionDecision Evaluate(
        int sourceVillageId,
        int attackerUserId,
        IEnumerable<int> ignoredVillageIds,
        IEnumerable<int> ignoredPlayerIds)
    {
        // The village check runs first, so when both lists match, the village reason is reported;
        // ids of zero or less skip the lookup and never match.
        if (sourceVillageId > 0 && Contains(ignoredVillageIds, sourceVillageId))
        {
            return new RadarInterdictExclusionDecision
            {
                ShouldIgnore = true,
                Reason = ReasonIgnoredVillage
            };
        }

        if (attackerUserId > 0 && Contains(ignoredPlayerIds, attackerUserId))
        {
            return new RadarInterdictExclusionDecision
            {
                ShouldIgnore = true,
                Reason = ReasonIgnoredPlayer
            };
        }

        return new RadarInterdictExclusionDecision
        {
            ShouldIgnore = false
        };
    }

    private static bool Contains(IEnumerable<int> values, int expected)
    {
        // A plain linear scan that enumerates the sequence again on every call and stops at the
        // first equal value.
        foreach (var value in values)
        {
            if (value == expected)
            {
                return true;
            }
        }

        return false;
    }
}
