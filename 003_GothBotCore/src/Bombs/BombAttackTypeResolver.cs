/*
 * Maps a saved attack type name to an attack-method ordinal by exact, case-sensitive match; the
 * Pillage and MaxPillageStockpile names share 2, and any unrecognised name, null included, falls
 * to 11.
 */
namespace GothBot.Core.Bombs;

/// <summary>
/// Maps saved bomb attack types to the game's attack-method ordinals.
/// </summary>
public static class BombAttackTypeResolver
{
    public static int Resolve(string attackType) => attackType switch
    {
        "Capture" => 1,
        "Pillage" => 2,
        "MaxPillageStockpile" => 2,
        "MaxPillageGranary" => 4,
        "MaxPillageBanquets" => 5,
        "MaxPillageAle" => 6,
        "MaxPillageArmoury" => 7,
        "Raze" => 9,
        "Gold Raid" => 12,
        _ => 11
    };
}
