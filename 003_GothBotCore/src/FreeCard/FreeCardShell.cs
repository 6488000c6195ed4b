/*
 * Reveals a card through the actions only when the planner allows it, and returns whether a reveal
 * was requested.
 */
namespace GothBot.Core.FreeCard
{
    public static class FreeCardShell
    {
        public static bool Run(FreeCardInput input, IFreeCardActions actions)
        {
            if (!FreeCardPlanner.ShouldRevealCard(input))
                return false;

            actions.RevealCard();
            return true;
        }
    }
}
