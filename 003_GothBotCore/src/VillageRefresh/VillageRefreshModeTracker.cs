/*
 * Keeps, per village, the time of the last full snapshot that included village buildings, and
 * answers whether a new full refresh is due; the default interval is one hour. Callers check
 * ShouldRequestFull before a request and report results through RecordSuccessfulResponse. A lock
 * guards the shared dictionary, so both calls can come from different threads.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.VillageRefresh
{
    /// <summary>
    /// Tracks per village when the last full snapshot was received, for periodic refresh planning.
    /// </summary>
    public sealed class VillageRefreshModeTracker
    {
        private readonly object _sync = new object();
        private readonly Dictionary<int, DateTime> _lastFullSnapshotUtc = new Dictionary<int, DateTime>();
        private readonly TimeSpan _fullRefreshInterval;

        public VillageRefreshModeTracker()
            : this(TimeSpan.FromHours(1))
        {
        }

        public VillageRefreshModeTracker(TimeSpan fullRefreshInterval)
        {
            if (fullRefreshInterval <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(fullRefreshInterval));
            }

            _fullRefreshInterval = fullRefreshInterval;
        }

        public bool ShouldRequestFull(int villageId, DateTime utcNow)
        {
            lock (_sync)
            {
                // An unknown village always needs a full refresh; otherwise, with last at 10:00
                // and a one-hour interval, the result is false at 10:59 and true from 11:00
                // onward.
                return !_lastFullSnapshotUtc.TryGetValue(villageId, out DateTime last) ||
                    utcNow - last >= _fullRefreshInterval;
            }
        }

        public void RecordSuccessfulResponse(
            int villageId,
            bool fullUpdate,
            bool hasVillageBuildings,
            DateTime receivedUtc)
        {
            // Partial updates and responses without buildings leave the timestamp unchanged, so a
            // full request stays due.
            if (!fullUpdate || !hasVillageBuildings)
            {
                return;
            }

            lock (_sync)
            {
                // Each recorded response overwrites the stored time, even when receivedUtc is
                // older than the stored value.
                _lastFullSnapshotUtc[villageId] = receivedUtc;
            }
        }
    }
}
