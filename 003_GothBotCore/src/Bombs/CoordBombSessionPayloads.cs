/*
 * Builds the JSON bodies sent to create or join a shared attack session and reads back the
 * server's final launch schedule. Create and join both pass each participant through one private
 * converter, so a contribution has the same shape whichever message carries it. The schedule
 * parser works in the other direction and keeps only rows that name both a launch time and a
 * source village. All members are static and keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GothBot.Core.Bombs
{
    public static class CoordBombSessionPayloads
    {
        /// <summary>
        /// Exactly one timing field is written: scheduledStartUtc when given, otherwise landAtUtc,
        /// which defaults to five minutes after the call when the caller passes neither.
        /// </summary>
        public static JObject BuildCreateSessionPayload(
            int targetVillageId,
            string targetVillageName,
            DateTime? landAtUtc,
            DateTime? scheduledStartUtc,
            string launchMode = "normal",
            CoordBombContribution? contribution = null,
            // An explicit, ordered participant list. contribution above is
            // kept for a one-village caller.
            List<CoordBombContribution>? contributions = null,
            double? stageGapSeconds = null)
        {
            // Passing only one of the two, or neither, is allowed; both together fail before any
            // JSON is built.
            if (landAtUtc.HasValue && scheduledStartUtc.HasValue)
                throw new ArgumentException("Provide either landAtUtc or scheduledStartUtc, not both.");

            var payload = new JObject
            {
                ["targetVillageId"] = targetVillageId,
                ["targetVillageName"] = targetVillageName ?? "",
                ["launchMode"] = NormalizeLaunchMode(launchMode)
            };

            // The round-trip "o" format keeps the DateTime's Kind, so a UTC value ends in Z while
            // an unspecified one carries no offset.
            if (scheduledStartUtc.HasValue)
                payload["scheduledStartUtc"] = scheduledStartUtc.Value.ToString("o");
            else
                payload["landAtUtc"] = (landAtUtc ?? DateTime.UtcNow.AddMinutes(5)).ToString("o");

            // Omitted when null, so the server gets no stageGapSeconds key rather than a zero.
            if (stageGapSeconds.HasValue)
                payload["stageGapSeconds"] = stageGapSeconds.Value;

            // A non-empty list goes under contributionsList and the single contribution is then
            // ignored. An empty or null list falls back to the single one under the contributions
            // key; with neither, the payload has no participant entry.
            if (contributions != null && contributions.Count > 0)
            {
                payload["contributionsList"] = new JArray(
                    contributions.Select(BuildContributionObject));
            }
            else if (contribution != null)
            {
                payload["contributions"] = BuildContributionObject(contribution);
            }

            return payload;
        }

        /// <summary>
        /// A missing or unknown value means the ordinary relay behavior, while
        /// "shotgun" is accepted only as its exact case-insensitive value.
        /// </summary>
        public static string NormalizeLaunchMode(string? launchMode)
        {
            return string.Equals(launchMode, "shotgun", StringComparison.OrdinalIgnoreCase)
                ? "shotgun"
                : "normal";
        }

        /// <summary>
        /// Single-village join: the contribution object is always sent, under the singular
        /// contributions key.
        /// </summary>
        public static JObject BuildJoinPayload(int targetVillageId, CoordBombContribution contribution)
        {
            return new JObject
            {
                ["targetVillageId"] = targetVillageId,
                ["contributions"] = BuildContributionObject(contribution),
            };
        }

        /// <summary>
        /// Sends the participant's ENTIRE current contribution list; an empty
        /// or missing list sends only the target.
        /// </summary>
        public static JObject BuildJoinPayload(
            int targetVillageId,
            List<CoordBombContribution>? contributions)
        {
            var payload = new JObject
            {
                ["targetVillageId"] = targetVillageId
            };
            if (contributions != null && contributions.Count > 0)
            {
                payload["contributionsList"] = new JArray(
                    contributions.Select(BuildContributionObject));
            }
            return payload;
        }

        /// <summary>
        /// Null card lists become empty arrays, and null strings fall back to "" and "Vandalize",
        /// so every key is always present. A negative delay is written as 0; for example, -4
        /// becomes 0 while 2.5 stays 2.5.
        /// </summary>
        private static JObject BuildContributionObject(CoordBombContribution contribution)
        {
            var listIds = new JArray(contribution.AvailableSingleUseCardIds ?? new List<int>());
            var frames = new JArray();
            foreach (var frame in contribution.AvailableTimeframeCards ?? new List<CoordBombTimeframeCard>())
            {
                frames.Add(new JObject
                {
                    ["id"] = frame.Id,
                    ["multiplier"] = frame.Multiplier,
                    ["windowSeconds"] = frame.WindowSeconds
                });
            }

            return new JObject
            {
                ["sourceVillageId"] = contribution.SourceVillageId,
                ["baseTravelSeconds"] = contribution.BaseTravelSeconds,
                ["formationName"] = contribution.FormationName ?? "",
                ["attackType"] = contribution.AttackType ?? "Vandalize",
                ["availableSingleUseCardIds"] = listIds,
                ["availableTimeframeCards"] = frames,
                ["stage"] = contribution.Stage,
                ["delayAfterPreviousSeconds"] = Math.Max(0, contribution.DelayAfterPreviousSeconds)
            };
        }

        /// <summary>
        /// A null or empty collection counts as not ready, so a session with no participants never
        /// passes; otherwise a single false entry returns false.
        /// </summary>
        public static bool AllParticipantsReady(IReadOnlyCollection<bool> participantReadyStates)
        {
            if (participantReadyStates == null || participantReadyStates.Count == 0) return false;
            return participantReadyStates.All(ready => ready);
        }

        /// <summary>
        /// Turns the server's final schedule payload into a list of planned
        /// launches. Rows missing a launch time or source village are skipped;
        /// never throws on bad input.
        /// </summary>
        public static List<ServerPlannedLaunch> ParseServerSchedule(JToken? scheduleToken)
        {
            var results = new List<ServerPlannedLaunch>();
            // Null, an object or any other non-array token yields an empty list instead of an
            // error.
            if (scheduleToken is not JArray rows) return results;

            foreach (var row in rows)
            {
                try
                {
                    // Json.NET's Value conversion throws when a field holds text it cannot turn
                    // into the requested type; the catch below turns that into one skipped row.
                    var launchAt = row["launchAtUtc"]?.Value<DateTime?>();
                    var sourceId = row["sourceVillageId"]?.Value<int?>();
                    if (launchAt == null || sourceId == null) continue;

                    results.Add(new ServerPlannedLaunch
                    {
                        SourceVillageId = sourceId.Value,
                        // Keeping this 64-bit preserves every valid army id.
                        ArmyIndex = row["armyIndex"]?.Value<long?>() ?? 0L,
                        LaunchAtUtc = launchAt.Value,
                        SingleUseCardId = row["singleUseCardId"]?.Value<int?>(),
                        TimeframeCardId = row["timeframeCardId"]?.Value<int?>(),
                    });
                }
                catch (Exception)
                {
                    // One malformed row must not discard the whole schedule.
                    continue;
                }
            }
            return results;
        }
    }
}
