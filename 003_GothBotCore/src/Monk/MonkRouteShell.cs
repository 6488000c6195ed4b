/*
 * Checks one monk-route batch against the monks at home and, only when it passes, hands the send
 * to a caller-supplied actions object. Keeping the check apart from the send lets the decision run
 * against a fake.
 */
using System;
namespace GothBot.Core.Monk
{
    /// <summary>Inputs for one monk-route batch. Everything that would otherwise come from live game state (home monk roster, targets, UI dropdown indices) is an explicit field so the shell below is testable with a fake actions interface.</summary>
    public sealed record MonkRouteInput
    {
        public int FromVillageId { get; set; }
        public int ToVillageId { get; set; }
        public int Count { get; set; }
        public int CommandId { get; set; }
        public int MonksAtHome { get; set; }
    }
    /// <summary>Side-effect surface the shell needs to do a route. Separated so the decision logic can be exercised in tests, while the caller still supplies the concrete implementation at runtime.</summary>
    public interface IMonkRouteActions
    {
        void SendMonks(int fromId, int toId, int count, int commandId);
    }
    public static class MonkRouteShell
    {
        /// <summary>Runs a single route if the home village has enough monks; returns false (and does nothing) if the input is invalid (count &lt;= 0 or not enough monks at home). Targets are chosen by the caller before this is invoked.</summary>
        public static bool Run(MonkRouteInput input, IMonkRouteActions actions)
        {
            // A zero or negative count is rejected before the stock test, so SendMonks is never
            // called for an empty batch; with count 5 and 4 monks at home the method returns
            // false, while 5 at home sends.
            if (input.Count <= 0 || input.MonksAtHome < input.Count) return false;
            actions.SendMonks(input.FromVillageId, input.ToVillageId, input.Count, input.CommandId);
            return true;
        }
    }
}
