/*
 * Classifies a trap requirement against the available troops in three tiers: free troops alone,
 * free plus placed castle troops, or neither. Evaluate computes both coverage checks up front and
 * then returns the first tier that holds, so a requirement met by free troops never reports castle
 * use.
 */
using GothBot.Core;

namespace GothBot.Core.Defence
{
    /// <summary>
    /// Three-way outcome of the trapped-target guard.
    /// </summary>
    public enum TroopSourceResult
    {
        /// <summary>Free troops alone cover the requirement.</summary>
        CoveredByFree,
        /// <summary>Free + castle placement covers the requirement (and free does not).</summary>
        CoveredWithCastle,
        /// <summary>Even free + castle cannot cover the requirement.</summary>
        Insufficient
    }

    /// <summary>
    /// Trapped-target guard. Evaluates whether a target can be covered given
    /// the village's free troops and the active castle placement.
    /// Catapults are only taken from the free troops.
    /// </summary>
    public static class TroopSourcePlanner
    {
        /// <summary>
        /// Evaluates free troops against a trap requirement.
        /// </summary>
        /// <param name="free">Free troops.</param>
        /// <param name="castlePlaced">Castle troops currently placed.</param>
        /// <param name="required">Troop requirement to cover.</param>
        public static TroopSourceResult Evaluate(
            TroopCounts free, TroopCounts castlePlaced, TroopCounts required)
        {
            // Every troop type must be met, and one short type fails the whole check. For example,
            // 10 free archers against 12 required fails even if every other type has a surplus.
            bool freeCovers = free.Peasants >= required.Peasants
                           && free.Archers >= required.Archers
                           && free.Pikemen >= required.Pikemen
                           && free.Swordsmen >= required.Swordsmen
                           && free.Catapults >= required.Catapults
                           && free.Captains >= required.Captains;

            // Castle troops are added per type except catapults, which are compared from free
            // troops only. So 0 free catapults fails a requirement of 1, whatever the castle
            // holds.
            bool combinedCovers = free.Peasants + castlePlaced.Peasants >= required.Peasants
                                && free.Archers + castlePlaced.Archers >= required.Archers
                                && free.Pikemen + castlePlaced.Pikemen >= required.Pikemen
                                && free.Swordsmen + castlePlaced.Swordsmen >= required.Swordsmen
                                && free.Catapults >= required.Catapults
                                && free.Captains + castlePlaced.Captains >= required.Captains;

            // Free coverage is tested first so that it wins when both checks hold.
            if (freeCovers)
            {
                return TroopSourceResult.CoveredByFree;
            }

            if (combinedCovers)
            {
                return TroopSourceResult.CoveredWithCastle;
            }

            return TroopSourceResult.Insufficient;
        }
    }
}
