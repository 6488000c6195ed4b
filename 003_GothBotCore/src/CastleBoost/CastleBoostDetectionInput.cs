/*
 * Plain input records for castle boost detection: whether a card is active or in the profile, a
 * spare count, and a per-village long-construction flag.
 */
namespace GothBot.Core.CastleBoost;

public sealed record CastleBoostDetectionInput
{
    public bool IsCardActive { get; set; }

    public bool IsCardInProfile { get; set; }

    public int SpareCount { get; set; }

    public CastleVillageQualification[] Villages { get; set; } = [];
}
