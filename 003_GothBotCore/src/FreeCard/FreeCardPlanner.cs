/*
 * Allows a reveal only once the timer is at or below zero and an unlocked veteran stage has a
 * positive level.
 */
namespace GothBot.Core.FreeCard
{
    public static class FreeCardPlanner
    {
        public static bool ShouldRevealCard(FreeCardInput input)
        {
            return input.TimeUntilNextCardSeconds <= 0
                   && input.VeteranStageUnlocked
                   && input.CurrentVeteranLevel > 0;
        }
    }
}
