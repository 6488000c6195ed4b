/*
 * Converts between wall-clock scheduling input and the instants the launch code needs. It parses a
 * typed time of day, derives the anchor instant from planned slots, and sizes how long a ready or
 * pre-armed client stays retained. Every method depends only on its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Bombs
{
    public static class ScheduledStartTranslation
    {
        /// <summary>
        /// How long the owner's own client should stay listed ("Ready") after it
        /// has its own sent-launch times: from "now" until its last scheduled
        /// departure (never negative), plus a fixed 3-second margin.
        /// </summary>
        public static TimeSpan RemainingLaunchWindow(DateTime nowUtc, DateTime lastLaunchUtc)
        {
            // Example: a last launch 10 s after now gives 13 s, and a launch already in the past
            // gives the bare 3 s.
            var remaining = lastLaunchUtc - nowUtc;
            if (remaining < TimeSpan.Zero) remaining = TimeSpan.Zero;
            return remaining.Add(TimeSpan.FromSeconds(3));
        }

        /// <summary>
        /// Given a bomb's planned per-launch slots, derives TZero relative to
        /// the wall-clock <paramref name="scheduledStartUtc"/>: it is shifted
        /// by the largest (arrivalByStageSeconds - arrivalTotalSeconds) over
        /// all slots. Without slots, TZero is the scheduled start itself.
        /// </summary>
        public static DateTime DeriveTZeroUtc(DateTime scheduledStartUtc,
            IReadOnlyList<(double arrivalTotalSeconds, double arrivalByStageSeconds)> slots)
        {
            if (slots == null || slots.Count == 0)
                return scheduledStartUtc;

            // Slots (100, 130) and (50, 60) give leads of 30 and 10, so TZero is the start plus 30
            // s. If every slot's stage arrival is below its total, the lead is negative and TZero
            // falls before the start.
            var longestLeadSeconds = slots.Max(s => s.arrivalByStageSeconds - s.arrivalTotalSeconds);
            return scheduledStartUtc.AddSeconds(longestLeadSeconds);
        }

        /// <summary>
        /// How long a pre-armed section stays retained: from
        /// <paramref name="serverNow"/> until <paramref name="lastLaunchUtc"/>
        /// (never negative), plus a fixed 3-second margin.
        /// </summary>
        public static TimeSpan PreArmedRetentionDuration(DateTime serverNow, DateTime lastLaunchUtc)
        {
            var remaining = lastLaunchUtc - serverNow;
            if (remaining < TimeSpan.Zero) remaining = TimeSpan.Zero;
            return remaining.Add(TimeSpan.FromSeconds(3));
        }

        /// <summary>
        /// The last instant a pre-armed section may still begin: the first
        /// scheduled departure itself.
        /// </summary>
        public static DateTime PreArmedReadinessDeadline(DateTime firstDepartureUtc)
        {
            return firstDepartureUtc;
        }

        /// <summary>
        /// Parses a raw "HH:MM:SS" clock-time string and anchors it to the
        /// server's current UTC date. An empty input yields no time and no
        /// error; an unparsable or out-of-range input yields an error
        /// message the caller can surface directly.
        /// </summary>
        public static (DateTime? parsedUtc, string error) ResolveScheduledStart(DateTime serverNow, string rawTimeOfDay)
        {
            if (string.IsNullOrWhiteSpace(rawTimeOfDay))
                return (null, null);

            // TimeSpan.TryParse uses the current culture and also accepts a bare day count, so "5"
            // parses as five days. The range check rejects that and any negative value.
            if (!TimeSpan.TryParse(rawTimeOfDay, out var timeOfDay)
                || timeOfDay < TimeSpan.Zero
                || timeOfDay >= TimeSpan.FromDays(1))
            {
                return (null, "Invalid scheduled start time — expected HH:MM:SS.");
            }

            // SpecifyKind relabels without converting, so a local-kind serverNow keeps its clock
            // values and is then treated as UTC.
            var serverNowUtc = DateTime.SpecifyKind(serverNow, DateTimeKind.Utc);
            // There is no day rollover: with serverNow at 23:00, the input "01:00:00" anchors to
            // 01:00 on the same date, 22 hours earlier.
            var anchored = serverNowUtc.Date + timeOfDay;
            return (anchored, null);
        }
    }
}
