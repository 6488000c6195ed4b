/*
 * Picks candidate villages whose coordinates fall inside a circle of a given tile radius, around
 * one origin or around any of several. Both methods compare squared distances with a squared
 * radius in long arithmetic, so no square root is taken, and results keep the candidates' input
 * order.
 */
using System;
using System.Collections.Generic;
namespace GothBot.Core.Monk
{
    /// <summary>One candidate village for a "Select in Range" pick: its id and absolute map coordinates. Pure value type so range selection can be tested without a live game.</summary>
    public readonly struct MonkCandidate
    {
        public int Id { get; }
        public int X { get; }
        public int Y { get; }
        public MonkCandidate(int id, int x, int y) { Id = id; X = x; Y = y; }
    }
    public static class MonkRangeSelect
    {
        /// <summary>Ids of candidates within <paramref name="radiusTiles"/> (inclusive circle) of the origin, in input order.</summary>
        public static List<int> WithinRange(int originX, int originY, int radiusTiles, IEnumerable<MonkCandidate> candidates)
        {
            List<int> result = new List<int>();
            if (candidates == null) return result;
            // Squaring in long keeps a large radius from overflowing int, and a negative radius
            // squares to a positive value, so it acts like its absolute value.
            long r2 = (long)radiusTiles * radiusTiles;
            foreach (MonkCandidate c in candidates)
            {
                long dx = c.X - originX, dy = c.Y - originY;
                // Example: origin (0,0), radius 5 and candidate (3,4) give 9 + 16 = 25, equal to
                // 25, so the inclusive test admits it.
                if (dx * dx + dy * dy <= r2) result.Add(c.Id);
            }
            return result;
        }
        /// <summary>Union of <see cref="WithinRange"/> over each origin, in candidate order and without duplicates. Caller supplies origins as absolute coordinates.</summary>
        public static List<int> WithinRangeOfAny(IEnumerable<(int X, int Y)> origins, int radiusTiles, IEnumerable<MonkCandidate> candidates)
        {
            List<int> result = new List<int>();
            if (candidates == null || origins == null) return result;
            long r2 = (long)radiusTiles * radiusTiles;
            List<(int X, int Y)> originList = new List<(int X, int Y)>(origins);
            HashSet<int> added = new HashSet<int>();
            foreach (MonkCandidate c in candidates)
            {
                // A later candidate that repeats an id already added is skipped, even if it sits
                // at other coordinates.
                if (added.Contains(c.Id)) continue;
                foreach ((int X, int Y) o in originList)
                {
                    long dx = c.X - o.X, dy = c.Y - o.Y;
                    if (dx * dx + dy * dy <= r2) { result.Add(c.Id); added.Add(c.Id); break; }
                }
            }
            return result;
        }
    }
}
