namespace ErrorCodes
{
    /// <summary>
    /// Result codes carried by replies and returned by the village placement checks.
    /// </summary>
    public enum ErrorCode
    {
        OK,
        UNKNOWN_FAILURE,
        VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC,
        VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_BUILDINGS_ALREADY_HERE,
        VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE,
        VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_IRON,
        VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER,
    }
}
