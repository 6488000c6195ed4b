/*
 * Evaluates the lookup and calls InvokeVillageSelfID only when dispatch is allowed. The id
 * dispatched is the one passed in, not LocalTargetVillageId from the lookup.
 */
namespace GothBot.Core.Radar
{
    /// <summary>
    /// Glue: on dispatch ONLY, invoke the local interdict execution path
    /// (<see cref="IServerInterdictExecutionActions"/>). Returns the receiver decision.
    /// </summary>
    public static class ServerInterdictReceiverShell
    {
        public static ServerInterdictReceiverDecision Run(
            LocalArmyLookupResult lookup,
            int villageIdForDispatch,
            IServerInterdictExecutionActions actions)
        {
            var decision = ServerInterdictReceiver.Evaluate(lookup);
            if (decision.ShouldDispatch)
                actions.InvokeVillageSelfID(villageIdForDispatch);

            return decision;
        }
    }
}
