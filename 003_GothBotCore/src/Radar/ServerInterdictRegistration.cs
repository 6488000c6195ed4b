/*
 * Returns the village ids to register when server auto-interdict is on, and an empty list when it
 * is off, so nothing is registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Radar
{
    /// <summary>
    /// Client-side auto-interdict PUT body. Every listed village id is sent.
    /// </summary>
    public static class ServerInterdictRegistration
    {
        public static IReadOnlyList<int> ResolveProtectedVillageIds(
            bool serverAutoInterdictEnabled,
            IReadOnlyCollection<int>? configuredVillageIds)
        {
            if (!serverAutoInterdictEnabled)
                return Array.Empty<int>();

            // A null collection yields an empty list; otherwise the ids are copied in order, with
            // duplicates kept.
            return configuredVillageIds?.ToList() ?? new List<int>();
        }
    }
}
