/*
 * Two boolean predicates used when choosing flag-attack sources: whether a village holds any
 * capital rank, and whether it may still have combat troops.
 */
namespace GothBot.Core.Flags
{
    /// <summary>
    /// Classifies local source sets that are allowed to own flag-removal
    /// capacity reservations.
    /// </summary>
    public static class FlagsCapitalSourcePolicy
    {
        /// <summary>
        /// True when the source village is a parish, county, region, province,
        /// or country capital.
        /// </summary>
        public static bool IsCapitalSource(
            bool parishCapital,
            bool countyCapital,
            bool regionCapital,
            bool provinceCapital,
            bool countryCapital)
        {
            return parishCapital
                || countyCapital
                || regionCapital
                || provinceCapital
                || countryCapital;
        }

        /// <summary>
        /// Capital sources, and sources without a cached village map, always count
        /// as possibly having combat troops. Other sources need cached combat troops.
        /// </summary>
        public static bool HasPotentialCombatTroops(
            bool isCapitalSource,
            bool hasCachedVillageMap,
            int cachedCombatTroops)
        {
            // With no cached map the troop count is unknown, so the source stays eligible rather
            // than being dropped. Only the input (false, true, 0 or less) gives false.
            return isCapitalSource
                || !hasCachedVillageMap
                || cachedCombatTroops > 0;
        }
    }
}
