/*
 * Picks the warrior count fed to the radar filter, preferring the cached value even when it is
 * zero or negative.
 */
namespace GothBot.Core.Radar
{
    /// <summary>
    /// Warrior count resolution: take the cached count when present, else derive it
    /// from the village troops (peasants+archers+pike+swords+catapults). When
    /// neither is known, return -1 (treated as "unknown" by RadarInterdictFilter).
    /// </summary>
    public static class RadarWarriorResolver
    {
        public static int Resolve(int? cachedCount, int peasants, int archers, int pike, int swords, int catapults)
        {
            if (cachedCount.HasValue)
                return cachedCount.Value;
            int derived = peasants + archers + pike + swords + catapults;
            // A derived sum of zero becomes -1, so all-zero troops read as unknown rather than as
            // an empty army.
            return derived > 0 ? derived : -1;
        }
    }
}
