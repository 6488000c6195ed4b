/*
 * Keeps player last-seen values in memory, keyed by exact, case-sensitive player name and stamped
 * with the time each was stored, so a read returns a value only while it is younger than the age
 * the caller passes.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Caching;

/// <summary>
/// Destroyable process-memory cache for last-seen lookups.
/// The cache only prevents repeated network work for a short TTL; callers must
/// continue treating the in-game response as the source of truth.
/// </summary>
public sealed class LastSeenCache
{
    /// <summary>
    /// One lock guards every read and write of the dictionary, so threads never see a half-written
    /// entry.
    /// </summary>
    private readonly object _sync = new();
    private readonly Dictionary<string, Entry> _entries = new(StringComparer.Ordinal);

    public bool TryGetFresh(string playerName, DateTime now, TimeSpan maximumAge, out string value)
    {
        lock (_sync)
        {
            // The age check is strict and uses the caller's clock: with a five-minute maximum, an
            // entry stored at time t is fresh at t plus 4:59 and stale at exactly t plus 5:00.
            if (_entries.TryGetValue(playerName, out var entry) && now - entry.UpdatedAt < maximumAge)
            {
                value = entry.Value;
                return true;
            }
        }

        value = string.Empty;
        return false;
    }

    public void Set(string playerName, string value, DateTime updatedAt)
    {
        lock (_sync)
        {
            // Replaces any earlier entry for the same name; no entry is ever removed, so a stale
            // one stays until it is overwritten.
            _entries[playerName] = new Entry { Value = value, UpdatedAt = updatedAt };
        }
    }

    private sealed class Entry
    {
        internal string Value = string.Empty;
        internal DateTime UpdatedAt;
    }
}
