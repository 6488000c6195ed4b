/*
 * Carries the three values FreeCardPlanner reads; settable properties let the caller fill it field
 * by field.
 */
namespace GothBot.Core.FreeCard
{
    /// <summary>
    /// Snapshot of free-card state used by the pure planner. Contains only primitive types.
    /// </summary>
    public sealed record FreeCardInput
    {
        public double TimeUntilNextCardSeconds { get; set; }
        public bool VeteranStageUnlocked { get; set; }
        public int CurrentVeteranLevel { get; set; }
    }
}
