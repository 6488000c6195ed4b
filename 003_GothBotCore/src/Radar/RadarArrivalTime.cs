/*
 * Converts a game-seconds gap to hours: an arrival 5400 seconds ahead gives 1.5, and a past
 * arrival gives a negative value.
 */
namespace GothBot.Core.Radar;

public static class RadarArrivalTime
{
    /// <summary>
    /// Hours until an enemy attack arrives, given the arrival time and the
    /// current time in game seconds.
    /// </summary>
    public static double HoursUntil(double arrivalGameSeconds, double currentGameSeconds)
        => (arrivalGameSeconds - currentGameSeconds) / 3600d;
}
