/*
 * Slides a window of count launch times along the array and picks the start whose first-minus-last
 * time difference is smallest. It then copies that window of armies out.
 */
using System;
namespace GothBot.Core.Jammer
{
    public static class JammerClusterPlanner
    {
        public static int FindBestClusterStart(DateTime[] launchTimes, int count)
        {
            if (launchTimes == null || launchTimes.Length == 0 || count <= 0) return 0;
            if (launchTimes.Length <= count) return 0;
            int bestStart = 0;
            TimeSpan best = TimeSpan.MaxValue;
            for (int i = 0; i <= launchTimes.Length - count; i++)
            {
                // Example: count 2 and times 10:05, 10:03, 10:00 give spreads of 2 and 3 minutes,
                // so start 0 wins; the strict < keeps the earliest start when spreads tie.
                TimeSpan spread = launchTimes[i] - launchTimes[i + count - 1];
                if (spread < best) { best = spread; bestStart = i; }
            }
            return bestStart;
        }
        public static JammerArmyInfo[] FindBestCluster(JammerArmyInfo[] armies, int count)
        {
            if (armies == null || armies.Length == 0 || count <= 0) return Array.Empty<JammerArmyInfo>();
            // When there are no more armies than requested, the whole array comes back as a
            // shallow copy instead of a window.
            if (armies.Length <= count) return (JammerArmyInfo[])armies.Clone();
            DateTime[] times = new DateTime[armies.Length];
            for (int i = 0; i < armies.Length; i++) times[i] = armies[i].LaunchTime;
            int start = FindBestClusterStart(times, count);
            int take = Math.Min(count, armies.Length - start);
            JammerArmyInfo[] result = new JammerArmyInfo[take];
            Array.Copy(armies, start, result, 0, take);
            return result;
        }
    }
}
