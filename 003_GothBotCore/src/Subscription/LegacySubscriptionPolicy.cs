/*
 * Gates access with fixed rules: a closed set of service names is always available, mobile login
 * needs an entitlement, and any subscription status is accepted.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Subscription
{
    public static class LegacySubscriptionPolicy
    {
        public static bool IsAlwaysAvailable(string serviceName)
        {
            // A null name returns false before the lookup, and matching is ordinal, so a
            // difference in case or spacing does not match.
            return serviceName != null && AlwaysAvailableServices.Contains(serviceName);
        }

        private static readonly HashSet<string> AlwaysAvailableServices = new HashSet<string>(StringComparer.Ordinal)
        {
            "Radar",
            "Download Villages",
            "Monitor Service",
            "Free Monitor",
            "Feed",
            "Castle Report Intel"
        };
    }

    public static class MobileLoginAccessPolicy
    {
        public static bool CanContinueLogin(bool usedMobileLogin, bool hasMobileLoginEntitlement)
        {
            // Only a mobile login without the entitlement is refused.
            return !usedMobileLogin || hasMobileLoginEntitlement;
        }
    }

    /// <summary>Every subscription status is allowed; there is no
    /// tier gate.</summary>
    public static class SubscriptionAccess
    {
        public static bool IsAllowed(string status) => true;
    }
}
