/*
 * Unit tests for the core helpers. Each test class calls one group of static policies, formatters,
 * calculators or small stateful helpers with fixed inputs and asserts exact results, so the
 * results pinned here are the contract that any change must keep. Only LastSeenCache and
 * DesktopSpriteMotion carry state across calls inside a test, so the order of calls matters there.
 * No test uses the network, and the UI resolver is given a fake file probe instead of touching the
 * disk.
 */
using System;
using System.Drawing;
using System.IO;
using GothBot.Core.Automation;
using GothBot.Core.Caching;
using GothBot.Core.Diagnostics;
using GothBot.Core.GameRpc;
using GothBot.Core.Subscription;
using GothBot.Core.Text;
using GothBot.Core.Timing;
using GothBot.Core.Ui;
using GothBot.Core.Worlds;
using Xunit;

namespace GothBotCore.Tests
{
    public class AutomationSafetyTests
    {
        /// <summary>
        /// Shared baseline policy for operator "tester" on world "w1" with village 5 as the only
        /// permitted village; each assertion below changes one field of the request to show which
        /// rule rejects it.
        /// </summary>
        static readonly LiveRunPolicy Policy = LiveRunPolicy.SafeDefault("tester", "w1", new[] { 5 });
        /// <summary>
        /// Defaults describe a request that passes: reversible, village 5, 10 resources, no
        /// premium, no effect on others and an empty confirmation token.
        /// </summary>
        static LiveActionRequest Request(LiveRiskTier tier = LiveRiskTier.Reversible, int village = 5, int resources = 10, int premium = 0, bool others = false, string token = "") =>
            new("act", tier, "tester", "w1", village, resources, 0, premium, others, token);

        [Fact]
        public void AuthorizesOnlyInsideTheEnvelope()
        {
            // Irreversible actions are refused without a token and allowed once one is given.
            // Affecting other players, using an unlisted village, spending 1001 resources,
            // spending any premium or running under a different operator are each refused on their
            // own.
            Assert.True(AutomationSafetyPolicy.AuthorizeLive(Policy, Request()).Allowed);
            Assert.False(AutomationSafetyPolicy.AuthorizeLive(Policy, Request(LiveRiskTier.Irreversible)).Allowed);
            Assert.True(AutomationSafetyPolicy.AuthorizeLive(Policy, Request(LiveRiskTier.Irreversible, token: "ok")).Allowed);
            Assert.False(AutomationSafetyPolicy.AuthorizeLive(Policy, Request(others: true)).Allowed);
            Assert.False(AutomationSafetyPolicy.AuthorizeLive(Policy, Request(village: 6)).Allowed);
            Assert.False(AutomationSafetyPolicy.AuthorizeLive(Policy, Request(resources: 1001)).Allowed);
            Assert.False(AutomationSafetyPolicy.AuthorizeLive(Policy, Request(premium: 1)).Allowed);
            Assert.False(AutomationSafetyPolicy.AuthorizeLive(LiveRunPolicy.SafeDefault("other", "w1", new[] { 5 }), Request()).Allowed);
        }

        [Fact]
        public void MockEndpointAndResumeRules()
        {
            // Only a plain-http loopback URL passes as a mock endpoint. https, even on localhost,
            // is rejected, as are non-local hosts and relative strings.
            Assert.True(AutomationSafetyPolicy.ValidateMockEndpoint("http://127.0.0.1:8080/").Allowed);
            Assert.False(AutomationSafetyPolicy.ValidateMockEndpoint("https://localhost/").Allowed);
            Assert.False(AutomationSafetyPolicy.ValidateMockEndpoint("http://game.invalid/").Allowed);
            Assert.False(AutomationSafetyPolicy.ValidateMockEndpoint("relative").Allowed);
            // A step already known to be done advances whatever its kind. An unfinished read-only
            // probe simply resumes, an idempotent mutation reconciles first, and a non-idempotent
            // one stops for a human.
            Assert.Equal(ResumeDisposition.Advance, AutomationSafetyPolicy.DecideResume(ScenarioStepKind.NonIdempotentMutation, true));
            Assert.Equal(ResumeDisposition.Resume, AutomationSafetyPolicy.DecideResume(ScenarioStepKind.ReadOnlyProbe, false));
            Assert.Equal(ResumeDisposition.ReconcileThenResume, AutomationSafetyPolicy.DecideResume(ScenarioStepKind.IdempotentMutation, false));
            Assert.Equal(ResumeDisposition.RequireHumanReview, AutomationSafetyPolicy.DecideResume(ScenarioStepKind.NonIdempotentMutation, false));
        }
    }

    public class SubscriptionGateTests
    {
        [Fact]
        public void GatesStayAsWritten()
        {
            // Name matching is case-sensitive and a null name is refused rather than thrown on;
            // the expected results are pinned exactly as the policies return them.
            Assert.True(LegacySubscriptionPolicy.IsAlwaysAvailable("Radar"));
            Assert.False(LegacySubscriptionPolicy.IsAlwaysAvailable("radar"));
            Assert.False(LegacySubscriptionPolicy.IsAlwaysAvailable(null!));
            Assert.False(MobileLoginAccessPolicy.CanContinueLogin(true, false));
            Assert.True(MobileLoginAccessPolicy.CanContinueLogin(false, false));
            Assert.True(SubscriptionAccess.IsAllowed("expired"));
        }
    }

    public class WorldListTests
    {
        [Fact]
        public void FiltersByPlayingCultureAndMode()
        {
            // Only a few argument combinations are pinned here. Each flips a single input against
            // its neighbour, so a change to any one parameter position in these signatures would
            // show up as a failure.
            Assert.True(WorldListFilter.ShouldIncludeInPlayed(true, false, false));
            Assert.False(WorldListFilter.ShouldIncludeInPlayed(true, true, false));
            Assert.True(WorldListFilter.ShouldIncludeInNonPlayed(false, "eu", 1, "de", false, false));
            Assert.False(WorldListFilter.ShouldIncludeInNonPlayed(false, "eu", 1, "pt", false, false));
            Assert.True(WorldListFilter.ShouldIncludeInNonPlayed(false, "de", 2550, "fr", false, false));
            Assert.False(WorldListFilter.ShouldIncludeInNonPlayed(true, "de", 1, "de", false, false));
            Assert.True(WorldListFilter.ShouldIncludeBySupportCulture("fr", 1, true, "de", true, 1, true, false, false, false));
            Assert.False(WorldListFilter.ShouldIncludeBySupportCulture("de", 1, false, "de", false, 2, true, false, false, false));
            Assert.False(WorldListFilter.ShouldIncludeBySupportCulture("wd", 1, false, "eu", false, 0, false, false, false, false));
        }
    }

    public class LogRedactionTests
    {
        [Fact]
        public void RedactsSecretsAndExpiresOldFiles()
        {
            // A "password:" pair is rewritten to "password=***", the e-mail address becomes a tag,
            // a URL query string is replaced as a whole, and the token segment after "bot" in a
            // Telegram API path is masked.
            Assert.Equal("password=*** sent to [email-redacted]", LogRedactor.Redact("password: hunter2 sent to a.b@example.com"));
            Assert.Equal("GET https://x.test/path?[redacted] ok", LogRedactor.Redact("GET https://x.test/path?key=1&b=2 ok"));
            Assert.Equal("api.telegram.org/bot***/send", LogRedactor.Redact("api.telegram.org/bot123:abc/send"));
            // File names use a year-month-day pattern with zero padding, so 4 March gives "04" and
            // "03".
            Assert.Equal("log-2026-03-04.txt", LogRedactor.DailyFileName(new DateTime(2026, 3, 4)));
            // With a 7-day limit, a file from 1 March is still kept at 23:00 on 8 March and
            // expires on 9 March, so expiry is not measured as exactly 7 × 24 hours from midnight.
            Assert.False(LogRedactor.IsExpired(new DateTime(2026, 3, 1), new DateTime(2026, 3, 8, 23, 0, 0), 7));
            Assert.True(LogRedactor.IsExpired(new DateTime(2026, 3, 1), new DateTime(2026, 3, 9), 7));
        }
    }

    public class TextHelperTests
    {
        [Fact]
        public void TemplatesAndDurations()
        {
            // Placeholders with no matching property stay in the output untouched, and a null
            // model leaves the whole template as it is.
            Assert.Equal("Sent 3 to {{missing}}", LogTemplateFormatter.FormatTemplate("Sent {{count}} to {{missing}}", new { count = 3 }));
            Assert.Equal("{{x}}", LogTemplateFormatter.FormatTemplate("{{x}}", null));
            // Everything from the first dot on is dropped; a string with no dot comes back
            // unchanged, while null throws instead of returning empty.
            Assert.Equal("01:02:03", DurationText.WithoutFraction("01:02:03.4567"));
            Assert.Equal("5", DurationText.WithoutFraction("5"));
            Assert.Throws<ArgumentNullException>(() => DurationText.WithoutFraction(null!));
        }
    }

    public class ServiceIntervalTests
    {
        [Fact]
        public void IntervalsAreClamped()
        {
            // Seconds times the millisecond factor: 60 × 1000 gives 60000. Zero and 1 × 500 both
            // fall below the floor and are raised to the minimum.
            Assert.Equal(60000, ServiceInterval.ToMilliseconds(60, 1000));
            Assert.Equal(ServiceInterval.MinimumMilliseconds, ServiceInterval.ToMilliseconds(0, 1000));
            Assert.Equal(ServiceInterval.MinimumMilliseconds, ServiceInterval.ToMilliseconds(1, 500));
            // int.MaxValue × 1000 does not fit in an int, yet the result is the maximum rather
            // than a wrapped value, so the product must be clamped before any overflow can show.
            Assert.Equal(ServiceInterval.MaximumMilliseconds, ServiceInterval.ToMilliseconds(int.MaxValue, 1000));
            Assert.Equal(ServiceInterval.MinimumMilliseconds, ServiceInterval.NormalizeMilliseconds(5));
        }
    }

    public class LastSeenCacheTests
    {
        [Fact]
        public void ReturnsOnlyFreshEntries()
        {
            var cache = new LastSeenCache();
            var t = new DateTime(2026, 1, 1);
            // Entries are stored with the time they were seen; freshness is judged against a
            // caller-supplied "now", so the cache needs no clock of its own.
            cache.Set("Robin", "online", t);
            // Four minutes old against a 5-minute limit is fresh, but exactly 5 minutes is stale,
            // so the age must be strictly below the limit.
            Assert.True(cache.TryGetFresh("Robin", t.AddMinutes(4), TimeSpan.FromMinutes(5), out var v));
            Assert.Equal("online", v);
            Assert.False(cache.TryGetFresh("Robin", t.AddMinutes(5), TimeSpan.FromMinutes(5), out v));
            // A miss sets the out value to an empty string, not null, and the key lookup is
            // case-sensitive ("robin" does not find "Robin").
            Assert.Equal("", v);
            Assert.False(cache.TryGetFresh("robin", t, TimeSpan.FromMinutes(5), out _));
        }
    }

    public class MobileRpcTests
    {
        [Fact]
        public void UrlAndInterceptDecision()
        {
            // The host is wrapped in a plain http URL and the method name becomes a query
            // parameter.
            Assert.Equal("http://w1.test/KingdomsRPC/rpc.aspx?method=GetVillage", MobileRpcUrlBuilder.BuildUrl("w1.test", "GetVillage"));
            Assert.True(MobileRpcInterceptDecision.IsObjectDeclaredMethod(typeof(object)));
            Assert.False(MobileRpcInterceptDecision.IsObjectDeclaredMethod(typeof(string)));
            Assert.Equal("[MobileRPC] Login failed: boom", MobileRpcInterceptDecision.FormatFailureLog("Login", "boom"));
        }
    }

    public class DesktopSpriteTests
    {
        [Fact]
        public void MotionBouncesAndPositionsRoundTrip()
        {
            var bounds = new Rectangle(0, 0, 100, 50);
            // The motion object keeps X and Direction between calls, so every assertion below
            // depends on the Advance and Clamp calls before it.
            var motion = new DesktopSpriteMotion(70, 1, 100);
            motion.Advance(0.2, bounds, 20);
            // The first step would carry the sprite past the right edge, so X is held at 70 and
            // Direction flips to -1.
            Assert.Equal((70.0, -1), (motion.X, motion.Direction));
            motion.Advance(1, bounds, 20);
            Assert.Equal(45, motion.X, 6);
            // With a 40-wide area and a 20-wide sprite the largest allowed X is 40 − 20 = 20, so X
            // drops from 45 to 20.
            motion.ClampToBounds(new Rectangle(0, 0, 40, 50), 20);
            Assert.Equal(20, motion.X);

            // Percentages scale the free space: 50% of (100 − 20) gives X 40, and 150% of (50 −
            // 10) would be 60 but is held at the largest Y of 40.
            var p = DesktopSpritePosition.Calculate(bounds, new Size(20, 10), 50, 150);
            Assert.Equal(new Point(40, 40), p);
            // The reverse mapping gives 40/80 = 50% and 40/40 = 100%, so an over-range percentage
            // does not survive a round trip.
            Assert.Equal(new Point(50, 100), DesktopSpritePosition.CalculatePercentages(bounds, new Size(20, 10), p));
        }
    }

    public class UiSourceTests
    {
        [Fact]
        public void FindsTheNearestBuiltUiAbove()
        {
            string root = Path.Combine(Path.GetTempPath(), "ui_root");
            string start = Path.Combine(root, "bin", "Debug");
            string expected = Path.Combine(root, "shk-ui", "dist");
            // Searching upward from bin/Debug, the resolver finds root/shk-ui/dist because the
            // probe reports an index.html there; with no such file, or with an empty start path
            // even when every probe succeeds, it returns null.
            Assert.Equal(expected, UiSourceResolver.ResolveDevDistPath(start, f => f == Path.Combine(expected, "index.html")));
            Assert.Null(UiSourceResolver.ResolveDevDistPath(start, f => false));
            Assert.Null(UiSourceResolver.ResolveDevDistPath("", f => true));
        }
    }
}
