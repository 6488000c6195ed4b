/*
 * Adds up straight-line travel time along a chain of villages that starts at a home id, using a
 * caller-supplied coordinate lookup. A leg with an unknown end still counts as a leg but adds no
 * time, and the summary flags it.
 */
using System;
namespace GothBot.Core.Monk
{
    /// <summary>Aggregate of a route's leg count and total travel time. Pure value type so the calc is testable without the forms.</summary>
    public sealed record MonkRouteSummary
    {
        public int Legs { get; init; }
        public double TotalTravelSeconds { get; init; }
        /// <summary>True if some consecutive legs had no known coordinates for one or both ends, so their travel time was not counted.</summary>
        public bool HasUnresolvedWaypoint { get; init; }
    }
    public static class MonkRouteSummaryCalc
    {
        /// <summary>Sums travel time over the chain fromId -> waypoints[0] -> waypoints[1] ... -> last. coord(id) returns the village coordinate, or null if unknown (legs through an unknown id add nothing and raise HasUnresolvedWaypoint). factor scales the point distance; a non-positive factor counts as 1.</summary>
        public static MonkRouteSummary Compute(int fromId, int[] waypoints, double factor, Func<int, (int X, int Y)?> coord)
        {
            if (waypoints == null || waypoints.Length == 0)
                return new MonkRouteSummary { Legs = 0, TotalTravelSeconds = 0d };
            // A zero or negative factor falls back to 1, so the total is then plain coordinate
            // distance.
            double factorUsed = factor > 0d ? factor : 1d;
            double total = 0d;
            bool unresolved = false;
            int prev = fromId;
            foreach (int id in waypoints)
            {
                (int X, int Y)? a = coord(prev), b = coord(id);
                if (a.HasValue && b.HasValue)
                {
                    double dx = a.Value.X - b.Value.X, dy = a.Value.Y - b.Value.Y;
                    // Example: from (0,0) to (3,4) with factor 2 adds 5 * 2 = 10 seconds.
                    total += Math.Sqrt(dx * dx + dy * dy) * factorUsed;
                }
                else unresolved = true;
                // prev moves on even after an unknown leg, so one missing waypoint spoils the legs
                // on both sides of it but not the rest of the route.
                prev = id;
            }
            return new MonkRouteSummary { Legs = waypoints.Length, TotalTravelSeconds = total, HasUnresolvedWaypoint = unresolved };
        }
    }
}
