/*
 * One enum of castle card choices, numbered from zero in order.
 */
namespace GothBot.Core.CastleCard
{
    public enum CastleCardDecision { Skip, CancelThenPlay, Play, PlayFallback }
}
