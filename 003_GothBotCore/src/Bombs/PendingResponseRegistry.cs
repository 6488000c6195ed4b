/*
 * Every public member takes one shared lock, so registration, dispatch and pruning never
 * interleave. An entry keeps only its first registration time, so handlers added to that pair
 * later expire along with it. Expiry compares the now values callers pass in, so Register and
 * Prune need readings from the same clock.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Bombs
{
    /// <summary>
    /// Small generic, thread-safe registry that holds a set of callbacks
    /// tied to one (key1, key2) pair until a server response for that
    /// exact pair arrives — at which point every callback registered
    /// against it is handed back to the caller — or until a TTL elapses
    /// / the registry is cleared, at which point they're discarded
    /// instead. The two keys are ordered and not interchangeable.
    ///
    /// TTL pruning is lazy, done on every <see cref="Register"/> call
    /// and on explicit <see cref="Prune"/> calls, rather than being
    /// driven by a background timer. An entry that expires is only
    /// released once something calls <see cref="Register"/>,
    /// <see cref="Prune"/> or <see cref="Clear"/>.
    /// </summary>
    public sealed class PendingResponseRegistry<THandler>
    {
        /// <summary>
        /// Not validated. With a zero TTL, any entry registered strictly before the next Prune's
        /// now is dropped.
        /// </summary>
        private readonly TimeSpan _ttl;
        private readonly object _lock = new object();

        /// <summary>
        /// Each value pairs the waiting handlers, in registration order, with the time the pair was
        /// first registered.
        /// </summary>
        private readonly Dictionary<(int key1, int key2), (List<THandler> Handlers, DateTime RegisteredAtUtc)> _pending
            = new Dictionary<(int key1, int key2), (List<THandler> Handlers, DateTime RegisteredAtUtc)>();

        public PendingResponseRegistry(TimeSpan ttl)
        {
            _ttl = ttl;
        }

        /// <summary>
        /// Registers <paramref name="handler"/> against the exact
        /// <paramref name="key1"/>/<paramref name="key2"/> pair. Multiple
        /// handlers may be registered against the same pair; all of them
        /// are returned together by <see cref="TryDispatch"/>. A pair
        /// already registered whose TTL has lapsed as of
        /// <paramref name="now"/> is pruned first and then treated as
        /// freshly registered.
        /// </summary>
        public void Register(int key1, int key2, THandler handler, DateTime now)
        {
            lock (_lock)
            {
                // Runs while _lock is already held; the C# lock is re-entrant on the same thread,
                // so Prune's own lock does not deadlock.
                Prune(now);

                var key = (key1, key2);
                // The tuple copied out of the dictionary shares the same
                // List instance, so adding to existing.Handlers below
                // mutates the dictionary's own live entry.
                if (!_pending.TryGetValue(key, out var existing))
                {
                    // The timestamp is set only here, so adding more handlers never extends the
                    // entry's lifetime.
                    existing = (new List<THandler>(), now);
                    _pending[key] = existing;
                }

                existing.Handlers.Add(handler);
            }
        }

        /// <summary>
        /// If any handlers are currently registered against
        /// (<paramref name="key1"/>, <paramref name="key2"/>), removes
        /// that registration and returns the full list of handlers that
        /// were waiting on it, in registration order; otherwise returns
        /// null. After this returns a non-null list, the same pair may
        /// be <see cref="Register"/>ed again as a brand-new registration.
        /// </summary>
        public List<THandler> TryDispatch(int key1, int key2)
        {
            lock (_lock)
            {
                var key = (key1, key2);
                // Dispatch does not prune, so an expired entry that no Register or Prune call has
                // removed yet is still handed back.
                if (!_pending.TryGetValue(key, out var entry))
                    return null;

                _pending.Remove(key);
                // The list is removed from the registry before it is returned, so the caller owns
                // it.
                return entry.Handlers;
            }
        }

        /// <summary>
        /// Drops every handler still waiting on exactly
        /// (<paramref name="key1"/>, <paramref name="key2"/>).
        /// </summary>
        public void CancelPending(int key1, int key2)
        {
            lock (_lock)
            {
                // Removing a pair that is not present does nothing.
                _pending.Remove((key1, key2));
            }
        }

        /// <summary>
        /// Removes every registration whose TTL has elapsed as of
        /// <paramref name="now"/>.
        /// </summary>
        public void Prune(DateTime now)
        {
            lock (_lock)
            {
                // The strict comparison keeps an entry registered exactly at the cutoff. With a
                // 30-second TTL, an entry 30 s old survives and one 31 s old is dropped.
                var cutoff = now - _ttl;

                // Keys are collected first and removed afterwards, because removing from a
                // Dictionary while enumerating it throws InvalidOperationException.
                List<(int key1, int key2)> stale = null;
                foreach (var kvp in _pending)
                {
                    if (kvp.Value.RegisteredAtUtc < cutoff)
                        (stale ?? (stale = new List<(int key1, int key2)>())).Add(kvp.Key);
                }

                if (stale != null)
                {
                    foreach (var key in stale)
                        _pending.Remove(key);
                }
            }
        }

        /// <summary>
        /// Drops every registration unconditionally, regardless of TTL.
        /// </summary>
        public void Clear()
        {
            lock (_lock)
            {
                _pending.Clear();
            }
        }
    }
}
