/*
 * Masks secrets in a log line with four regex replacements applied in order. Also provides helpers
 * that name daily log files and judge whether a file is past retention.
 */
using System;
using System.Text.RegularExpressions;

namespace GothBot.Core.Diagnostics
{
    /// <summary>
    /// Privacy-oriented text and file-retention predicates for the local
    /// diagnostics log. These helpers are pure and do not inspect normal
    /// operational log data such as build, village, game, or server identifiers.
    /// </summary>
    public static class LogRedactor
    {
        private static readonly Regex SecretAssignment = new(
            @"(?i)\b(password|passwd|pwd|proxypass|proxypassword|token|apikey|api[_-]?key|secret|clientsecret)\b\s*[:=]\s*\S+",
            RegexOptions.Compiled);
        private static readonly Regex TelegramTokenUrl = new(
            @"(?i)api\.telegram\.org/bot[^/\s]+",
            RegexOptions.Compiled);
        private static readonly Regex UrlQuery = new(
            @"(?i)(https?://[^\s?]+)\?[^\s]+",
            RegexOptions.Compiled);
        private static readonly Regex Email = new(
            @"\b[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,}\b",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static string Redact(string line)
        {
            if (string.IsNullOrEmpty(line))
                return line;

            // Keeps the key as written and replaces the separator and value with "=***"; e.g.
            // "Token: abc" becomes "Token=***".
            line = SecretAssignment.Replace(line, match =>
            {
                var separator = match.Value.IndexOfAny(new[] { '=', ':' });
                return match.Value.Substring(0, separator).TrimEnd() + "=***";
            });
            line = TelegramTokenUrl.Replace(line, "api.telegram.org/bot***");
            // Replaces the whole query string after "?" and keeps the scheme, host and path.
            line = UrlQuery.Replace(line, "$1?[redacted]");
            return Email.Replace(line, "[email-redacted]");
        }

        public static string DailyFileName(DateTime date) =>
            $"log-{date:yyyy-MM-dd}.txt";

        /// <summary>
        /// Compares whole days only; with 7 days of retention, a file from 8 days ago expires and
        /// one from 7 days ago is kept.
        /// </summary>
        public static bool IsExpired(DateTime fileDate, DateTime now, int retentionDays) =>
            (now.Date - fileDate.Date).TotalDays > retentionDays;
    }
}
