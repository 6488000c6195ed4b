/*
 * Tracks, per destination parish, how many launched flag attacks still hold capacity.
 * RecordIncoming adds a reservation and queues the destination under its target.
 * ConfirmTargetFlagsRemoved dequeues destinations in launch order and records target-side
 * evidence, while ObserveCurrentFlags records rises in the destination's flag count. A reservation
 * is freed only when both kinds of evidence exist, and all state is guarded by one lock so calls
 * may come from several threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Flags
{
    /// <summary>
    /// Reserves parish flag capacity for launched attacks and releases each
    /// reservation only after both target-side flag removal and destination-side
    /// parish flag rise have been confirmed.
    /// </summary>
    public sealed class FlagsParishCapacityTracker
    {
        /// <summary>
        /// For each target parish, the destination ids in launch order; they are dequeued first-in
        /// first-out as removals are confirmed.
        /// </summary>
        private readonly Dictionary<int, Queue<int>> _destinationsByTarget = new();
        /// <summary>
        /// Count of unresolved reservations per destination parish; a key exists only while its
        /// count is positive.
        /// </summary>
        private readonly Dictionary<int, int> _reservedIncoming = new();
        /// <summary>
        /// Last flag count seen per destination, used as the baseline for detecting rises.
        /// </summary>
        private readonly Dictionary<int, int> _lastObservedFlags = new();
        /// <summary>
        /// Flag-rise amounts per destination that are not yet matched, consumed one for one with
        /// landing evidence.
        /// </summary>
        private readonly Dictionary<int, int> _destinationRiseEvidence = new();
        /// <summary>
        /// Target-side confirmations per destination that are not yet matched with a rise.
        /// </summary>
        private readonly Dictionary<int, int> _targetLandingEvidence = new();
        private readonly object _sync = new();

        public void RecordIncoming(int targetParishId, int destinationParishId, int currentFlags)
        {
            // Non-positive ids are ignored and reserve nothing.
            if (targetParishId <= 0 || destinationParishId <= 0)
                return;

            lock (_sync)
            {
                if (!_destinationsByTarget.TryGetValue(targetParishId, out var destinations))
                {
                    destinations = new Queue<int>();
                    _destinationsByTarget[targetParishId] = destinations;
                }

                destinations.Enqueue(destinationParishId);
                // Repeated launches to the same destination stack; e.g. two calls give a
                // reservation of 2.
                _reservedIncoming[destinationParishId] =
                    (_reservedIncoming.TryGetValue(destinationParishId, out var existing) ? existing : 0) + 1;

                // The first observation after launch establishes the destination's
                // baseline. Later releases require an increase above this value
                // plus a matching target-side confirmation.
                if (!_lastObservedFlags.ContainsKey(destinationParishId))
                    _lastObservedFlags[destinationParishId] = Math.Max(0, currentFlags);
            }
        }

        /// <summary>
        /// Confirms target-side removals for the oldest outstanding launches.
        /// Each reservation is still held until the matching destination flag
        /// increase is observed.
        /// </summary>
        public void ConfirmTargetFlagsRemoved(int targetParishId, int count)
        {
            // Zero or negative counts confirm nothing.
            if (count <= 0)
                return;

            lock (_sync)
            {
                if (!_destinationsByTarget.TryGetValue(targetParishId, out var destinations))
                    return;

                var observed = 0;
                // The loop stops when the queue empties, so confirming more removals than launches
                // has no extra effect; e.g. count 3 with 2 queued records 2.
                while (observed < count && destinations.Count > 0)
                {
                    // Oldest launch first: the destination of the earliest unconfirmed launch to
                    // this target receives the evidence.
                    var destinationId = destinations.Dequeue();
                    _targetLandingEvidence[destinationId] =
                        (_targetLandingEvidence.TryGetValue(destinationId, out var existing) ? existing : 0) + 1;
                    TryRelease(destinationId);
                    observed++;
                }

                // Empty queues are removed so that GetTrackedTargetIds lists only targets still
                // awaiting confirmation.
                if (destinations.Count == 0)
                    _destinationsByTarget.Remove(targetParishId);
            }
        }

        /// <summary>
        /// Confirms a positive update to a reserved destination parish's own
        /// capital troop flags. The first observation only establishes the
        /// baseline, and flags already present at launch do not satisfy the
        /// rise confirmation.
        /// </summary>
        public void ObserveCurrentFlags(int parishId, int currentFlags)
        {
            lock (_sync)
            {
                // Parishes without a reservation are ignored, so no baseline or evidence builds up
                // for them.
                if (!_reservedIncoming.ContainsKey(parishId))
                    return;

                var observedFlags = Math.Max(0, currentFlags);
                // Without a stored baseline the current value serves as its own baseline, so that
                // observation cannot count as a rise.
                var previousFlags = _lastObservedFlags.TryGetValue(parishId, out var previous)
                    ? previous
                    : observedFlags;

                // Only increases count. A drop just lowers the baseline, so a later recovery
                // counts as a rise; e.g. baseline 10, then 8, then 11 adds 3 evidence.
                if (observedFlags > previousFlags)
                {
                    // The whole increase is added, so a single +2 update can settle two
                    // reservations once two target confirmations exist.
                    _destinationRiseEvidence[parishId] =
                        (_destinationRiseEvidence.TryGetValue(parishId, out var existing) ? existing : 0)
                        + (observedFlags - previousFlags);
                    TryRelease(parishId);
                }

                // Skipped when the rise just released the last reservation, so the next
                // RecordIncoming takes a fresh baseline.
                if (_reservedIncoming.ContainsKey(parishId))
                    _lastObservedFlags[parishId] = observedFlags;
            }
        }

        /// <summary>
        /// Caller must hold _sync. Settles as many reservations as both rise and landing evidence
        /// support, and keeps leftover evidence for later settlements.
        /// </summary>
        private void TryRelease(int parishId)
        {
            var destinationRiseEvidence = _destinationRiseEvidence.TryGetValue(parishId, out var destinationRiseCount)
                ? destinationRiseCount
                : 0;
            var targetLandingEvidence = _targetLandingEvidence.TryGetValue(parishId, out var targetLandingCount)
                ? targetLandingCount
                : 0;
            var reserved = _reservedIncoming.TryGetValue(parishId, out var reservedCount) ? reservedCount : 0;
            // E.g. reserved 3, rise 2 and landing 1 settles 1, leaving reserved 2, rise 1 and
            // landing 0.
            var resolvedLandings = Math.Min(reserved, Math.Min(destinationRiseEvidence, targetLandingEvidence));
            if (resolvedLandings <= 0)
                return;

            reserved -= resolvedLandings;
            destinationRiseEvidence -= resolvedLandings;
            targetLandingEvidence -= resolvedLandings;

            // Dropping the baseline together with the last reservation lets the next
            // RecordIncoming take a fresh baseline.
            if (reserved == 0)
            {
                _reservedIncoming.Remove(parishId);
                _lastObservedFlags.Remove(parishId);
            }
            else
            {
                _reservedIncoming[parishId] = reserved;
            }

            // Zero entries are removed so the evidence dictionaries hold only pending amounts.
            if (destinationRiseEvidence == 0)
                _destinationRiseEvidence.Remove(parishId);
            else
                _destinationRiseEvidence[parishId] = destinationRiseEvidence;

            if (targetLandingEvidence == 0)
                _targetLandingEvidence.Remove(parishId);
            else
                _targetLandingEvidence[parishId] = targetLandingEvidence;
        }

        public int GetReservedIncoming(int parishId)
        {
            lock (_sync)
                return _reservedIncoming.TryGetValue(parishId, out var reserved) ? reserved : 0;
        }

        public IReadOnlyList<int> GetTrackedParishIds()
        {
            // Returns a copied list, so callers can enumerate it without holding the lock.
            lock (_sync)
                return _reservedIncoming.Keys.ToList();
        }

        /// <summary>
        /// Returns distinct parish-capital targets that still have launches
        /// waiting for target-side flag decrement confirmation.
        /// </summary>
        public IReadOnlyList<int> GetTrackedTargetIds()
        {
            lock (_sync)
                return _destinationsByTarget.Keys.ToList();
        }

        public IReadOnlyDictionary<int, int> SnapshotReservations()
        {
            // Copied under the lock, so later reservations do not change the returned dictionary.
            lock (_sync)
                return new Dictionary<int, int>(_reservedIncoming);
        }
    }
}
