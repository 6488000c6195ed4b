/*
 * Result record for a building move, with two factories that pair Ok true with a null reason and
 * Ok false with the given reason text.
 */
namespace GothBot.Core.VillageLayout;

/// <summary>
/// Outcome of a proposed building move. <see cref="Reason"/> is null when the
/// move is allowed.
/// </summary>
public sealed record PlacementValidationResult(bool Ok, string Reason)
{
    public static PlacementValidationResult Allowed()
    {
        return new PlacementValidationResult(true, null);
    }

    public static PlacementValidationResult Rejected(string reason)
    {
        return new PlacementValidationResult(false, reason);
    }
}
