/*
 * Decides whether a plan entry may be dropped on a new tile by scanning the plan once. The first
 * entry that matches the moving one's type and original position is skipped as itself. Any other
 * entry already at the target tile causes rejection, and the message names that entry's type. A
 * null plan is rejected before the scan, and results come back as PlacementValidationResult values
 * rather than exceptions.
 */
using System.Collections.Generic;

namespace GothBot.Core.VillageLayout;

/// <summary>
/// Pure classifier that decides whether a building can be moved to a new tile in
/// the plan buffer. No I/O and no game-client dependency, so it is unit-testable.
/// </summary>
public static class PlacementValidator
{
    /// <summary>
    /// Validates a proposed move of <paramref name="moving"/> to the position
    /// (<paramref name="newX"/>, <paramref name="newY"/>).
    ///
    /// The move is rejected when no plan is loaded or when the target position is
    /// already occupied by another plan entry.
    /// </summary>
    public static PlacementValidationResult ValidateMove(
        IReadOnlyList<PlanEntry> plan,
        PlanEntry moving,
        int newX,
        int newY)
    {
        if (plan == null)
        {
            return PlacementValidationResult.Rejected("No plan loaded.");
        }

        // Position occupancy: reject when another entry already occupies the
        // target position. The dragged entry itself is excluded so a drop near its
        // own position doesn't reject; the first entry matching its type id and
        // original position is taken to be the dragged entry.
        var foundSelf = false;
        foreach (var e in plan)
        {
            // Only the first match is skipped, so a second identical entry counts as a real
            // occupant. Dropping a building back onto its own tile is allowed unless the plan
            // holds such a duplicate.
            if (foundSelf == false &&
                e.TypeId == moving.TypeId &&
                e.X == moving.X &&
                e.Y == moving.Y)
            {
                foundSelf = true;
                continue;
            }
            // Example: moving type 3 from (4,5) to (6,7) while a type 1 entry sits at (6,7); the
            // type 3 entry is skipped and the result names type 1.
            if (e.X == newX && e.Y == newY)
            {
                return PlacementValidationResult.Rejected(
                    $"Tile ({newX}, {newY}) is already occupied by building type {e.TypeId}.");
            }
        }

        return PlacementValidationResult.Allowed();
    }
}
