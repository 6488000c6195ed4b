/*
 * Decides whether a world appears in the played list, the non-played list or the support-culture
 * list. All three tests share a first gate that drops mobile-only worlds unless showMobileOnly is
 * set. Each is a stateless boolean check over flags and culture codes, so callers can apply them
 * independently to each world.
 */
namespace GothBot.Core.Worlds
{
    public static class WorldListFilter
    {
        /// <summary>
        /// Once past the mobile gate the result is just playing; for example playing=true,
        /// isMobileOnly=true and showMobileOnly=false gives false.
        /// </summary>
        public static bool ShouldIncludeInPlayed(bool playing, bool isMobileOnly, bool showMobileOnly)
        {
            if (isMobileOnly && !showMobileOnly)
            {
                return false;
            }
            return playing;
        }

        public static bool ShouldIncludeInNonPlayed(
            bool playing,
            string supportCulture,
            int kingdomsWorldId,
            string culture,
            bool isMobileOnly,
            bool showMobileOnly)
        {
            if (isMobileOnly && !showMobileOnly)
            {
                return false;
            }

            // Requires a non-played world, then accepts any of several culture matches: an empty
            // culture always matches, and any kingdomsWorldId from 2500 to 2599 inclusive matches
            // regardless of culture. For example supportCulture "eu" with culture "pt" fails its
            // own clause but still passes with id 2550.
            return !playing &&
                (supportCulture == culture ||
                culture == "" ||
                (supportCulture == "eu" && culture != "pt" && culture != "wd") ||
                (supportCulture == "pt" && culture == "es") ||
                supportCulture == "wd" ||
                supportCulture == "kg" ||
                supportCulture == "vk" ||
                supportCulture == "ph" ||
                supportCulture == "ch" ||
                supportCulture == "zh" ||
                (kingdomsWorldId >= 2500 && kingdomsWorldId <= 2599));
        }

        public static bool ShouldIncludeBySupportCulture(
            string supportCulture,
            int kingdomsWorldId,
            bool playing,
            string culture,
            bool includeOwn,
            int specialMode,
            bool isSpecialWorld,
            bool isAiWorld,
            bool isMobileOnly,
            bool showMobileOnly)
        {
            if (isMobileOnly && !showMobileOnly)
            {
                return false;
            }

            bool specialFilterMatches = false;
            // specialMode 0 accepts every world, -1 only worlds that are neither special nor AI, 1
            // only special worlds and 2 only AI worlds; any other value rejects the world.
            if (specialMode == 0)
            {
                specialFilterMatches = true;
            }
            else if (specialMode == -1 && !isSpecialWorld && !isAiWorld)
            {
                specialFilterMatches = true;
            }
            else if (specialMode == 1 && isSpecialWorld)
            {
                specialFilterMatches = true;
            }
            else if (specialMode == 2 && isAiWorld)
            {
                specialFilterMatches = true;
            }

            if (!specialFilterMatches)
            {
                return false;
            }

            // Unlike the non-played test, a played world is accepted here only when includeOwn is
            // set, and "wd", "kg" and "vk" match any culture except "eu".
            return supportCulture == culture ||
                playing && includeOwn ||
                culture == "" ||
                (supportCulture == "eu" && culture != "pt" && culture != "wd") ||
                (supportCulture == "pt" && culture == "es") ||
                ((supportCulture == "wd" || supportCulture == "kg" || supportCulture == "vk") && culture != "eu");
        }
    }
}
