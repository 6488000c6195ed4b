/*
 * Mutable record pairing, for six building kinds, a current count with an in-plan count; no logic
 * here compares them, so callers decide how each pair is used.
 */
namespace GothBot.Core.VillageLayout;

public sealed record BootstrapState
{
    public int StockpileCount { get; set; }
    public int GranaryCount { get; set; }
    public int HovelCount { get; set; }
    public int FoodCount { get; set; }
    public int StoneQuarryCount { get; set; }
    public int WoodcutterCount { get; set; }

    /// <summary>
    /// These in-plan properties mirror the six counts above one-for-one and in the same order.
    /// </summary>
    public int StockpileInPlan { get; set; }
    public int GranaryInPlan { get; set; }
    public int HovelInPlan { get; set; }
    public int FoodInPlan { get; set; }
    public int StoneQuarryInPlan { get; set; }
    public int WoodcutterInPlan { get; set; }
}
