/*
 * Keeps a lock-guarded map from enemy army id to the path and UTC time of its latest claim.
 * TryClaim checks its arguments, then either reports the live holder or records the caller as the
 * new holder. It sweeps out lapsed entries in the same locked step.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Radar;

/// <summary>
/// Single-owner authority over auto-interdict dispatch per inbound enemy
/// army: the first path to claim an army wins and the army is off-limits
/// to other paths until the claim lifetime expires. Claims are keyed by
/// the enemy army id.
/// </summary>
public sealed class AutoInterdictPathArbiter
{
    /// <summary>
    /// How long a claim holds an army against re-targeting by another path.
    /// </summary>
    public static readonly TimeSpan ClaimLifetime = TimeSpan.FromSeconds(30);

    private readonly object _lock = new();
    private readonly Dictionary<long, ClaimEntry> _claims = new();

    public AutoInterdictPathClaim TryClaim(long armyId, string path, DateTime utcNow)
    {
        if (armyId <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(armyId));
        }

        if (string.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentException("Path is required.", nameof(path));
        }

        lock (_lock)
        {
            // A live claim blocks every caller, including the path that holds it, which gets
            // Acquired false with its own name as the winner.
            if (_claims.TryGetValue(armyId, out var existing) &&
                utcNow - existing.ClaimedAt < ClaimLifetime)
            {
                return new AutoInterdictPathClaim(false, existing.Path);
            }

            _claims[armyId] = new ClaimEntry(path, utcNow);
            // Lapsed entries are removed only here, after a successful claim, so the map keeps
            // them until another claim is written.
            RemoveExpired(utcNow);
            return new AutoInterdictPathClaim(true, path);
        }
    }

    private void RemoveExpired(DateTime utcNow)
    {
        var stale = new List<long>();
        foreach (KeyValuePair<long, ClaimEntry> entry in _claims)
        {
            // The >= pairs with the < check in TryClaim, so a claim exactly 30 seconds old counts
            // as expired in both places.
            if (utcNow - entry.Value.ClaimedAt >= ClaimLifetime)
            {
                stale.Add(entry.Key);
            }
        }

        foreach (var armyId in stale)
        {
            _claims.Remove(armyId);
        }
    }

    private readonly record struct ClaimEntry(string Path, DateTime ClaimedAt);
}

public readonly record struct AutoInterdictPathClaim(bool Acquired, string? WinnerPath);
