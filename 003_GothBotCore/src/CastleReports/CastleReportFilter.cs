/*
 * Decides whether a castle report is kept. All three conditions must hold, and report types
 * outside the fixed set are dropped.
 */
using System.Collections.Generic;

namespace GothBot.Core.CastleReports
{
    /// <summary>
    /// Pure filter deciding whether a castle report should be captured.
    /// Only successful reports of the listed types with a positive target
    /// village are captured.
    /// </summary>
    public static class CastleReportFilter
    {
        /// <summary>
        /// The same type ids are the ones CastleSnapshotDisplayResolver maps to display ids.
        /// </summary>
        private static readonly HashSet<int> CapturedReportTypes = new() { 21, 26, 27, 54, 55, 56, 57, 121, 122, 126, 133 };

        public static bool ShouldCapture(int reportType, int targetVillage, bool successStatus)
        {
            return successStatus && CapturedReportTypes.Contains(reportType) && targetVillage > 0;
        }
    }
}
