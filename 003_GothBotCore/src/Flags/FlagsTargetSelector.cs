/*
 * Filters parish candidates down to capitals owned by other users that match the house filter.
 * When a range is set, a candidate must also lie within that distance of at least one source
 * location. Candidates keep their input order.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Flags
{
    public readonly struct FlagsParishCandidate
    {
        public int ParishId { get; }

        public int UserId { get; }

        public int HouseId { get; }

        public int X { get; }

        public int Y { get; }

        public bool IsCapital { get; }

        public FlagsParishCandidate(int parishId, int userId, int houseId, int x, int y, bool isCapital)
        {
            ParishId = parishId;
            UserId = userId;
            HouseId = houseId;
            X = x;
            Y = y;
            IsCapital = isCapital;
        }
    }

    public readonly struct FlagsSourceLocation
    {
        public int X { get; }

        public int Y { get; }

        public FlagsSourceLocation(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// Chooses enemy capitals for flags.
    /// </summary>
    public static class FlagsTargetSelector
    {
        public static IReadOnlyList<FlagsParishCandidate> Select(
            IEnumerable<FlagsParishCandidate> candidates,
            IEnumerable<FlagsSourceLocation> sources,
            int targetHouseId,
            int ownUserId,
            int rangeBlocks)
        {
            var result = new List<FlagsParishCandidate>();
            if (candidates == null)
                return result;

            // Sources are copied to a list because they are walked once per candidate.
            var sourceList = sources == null
                ? new List<FlagsSourceLocation>()
                : new List<FlagsSourceLocation>(sources);

            // With a positive range but no sources, no candidate can be in range, so the result is
            // empty.
            if (rangeBlocks > 0 && sourceList.Count == 0)
                return result;

            // The range is squared in long arithmetic, so distances compare without square roots
            // or int overflow; e.g. range 10 admits dx 6 and dy 8, since 36 + 64 = 100.
            var rangeSquared = (long)rangeBlocks * rangeBlocks;

            foreach (var candidate in candidates)
            {
                if (!candidate.IsCapital)
                    continue;

                if (candidate.UserId == ownUserId)
                    continue;

                // A positive targetHouseId keeps only that house. Zero or less keeps only
                // candidates whose HouseId is zero or less.
                if (targetHouseId > 0 && candidate.HouseId != targetHouseId)
                    continue;

                if (targetHouseId <= 0 && candidate.HouseId > 0)
                    continue;

                // A range of zero or less turns the distance check off.
                if (rangeBlocks > 0)
                {
                    var inRange = false;
                    foreach (var source in sourceList)
                    {
                        long dx = candidate.X - source.X;
                        long dy = candidate.Y - source.Y;
                        if (dx * dx + dy * dy <= rangeSquared)
                        {
                            inRange = true;
                            break;
                        }
                    }

                    if (!inRange)
                        continue;
                }

                result.Add(candidate);
            }

            return result;
        }
    }
}
