/*
 * Checks quick attack and monk requests against fixed matrices and returns the first rule each one
 * breaks as a FastActionValidation.
 */
namespace GothBot.Core.FastActions
{
    /// <summary>
    /// Validation matrices for the in-process fast-action path.
    /// </summary>
    public static class FastActionRules
    {
        // The attack name is compared case-insensitively with spaces removed.
        public static FastActionValidation ValidateAttack(
            string attackType,
            bool targetIsCapital,
            bool sourceIsCapital,
            bool formationHasCaptain)
        {
            // Null is treated as empty text, which no rule accepts; e.g. "Gold Raid" becomes
            // "goldraid".
            string normalized = (attackType ?? "").Replace(" ", "").ToLowerInvariant();
            // Gold Raid is settled here before any other check. It needs both ends to be capitals
            // and does not need a captain.
            if (normalized == "goldraid")
            {
                if (!(sourceIsCapital && targetIsCapital)) return Fail("Gold Raid requires a capital source and capital target.");
                return Ok();
            }

            // Against a capital only Vandalize passes, under either spelling.
            if (targetIsCapital && normalized != "vandalize" && normalized != "vandalise")
                return Fail("Capital targets only allow Vandalize or Gold Raid.");

            if (!targetIsCapital && normalized == "goldraid")
                return Fail("Gold Raid cannot target a normal village.");

            // The captain check comes before the name list, so Capture and Raze without a captain
            // get this message.
            if ((normalized == "capture" || normalized == "raze") && !formationHasCaptain)
                return Fail("Capture and Raze require a captain formation.");

            if (normalized == "vandalize" || normalized == "vandalise"
                || normalized == "pillage" || normalized == "capture" || normalized == "raze")
                return Ok();

            // Only normal targets with an unlisted name reach this point.
            return Fail("Unknown attack type.");
        }

        /// <summary>
        /// targetIsParishCapital defaults to true, so callers that omit it skip the parish-capital
        /// check.
        /// </summary>
        public static FastActionValidation ValidateMonk(
            int command,
            bool targetIsCapital,
            bool targetIsParishCapital = true)
        {
            // Capital targets accept commands 1, 3, 4 and 5.
            // Normal targets accept commands 4, 6 and 7.
            bool commandOk = targetIsCapital
                ? (command == 1 || command == 3 || command == 4 || command == 5)
                : (command == 4 || command == 6 || command == 7);

            // The message depends only on the target kind; e.g. command 6 against a capital
            // reports the normal-village message.
            if (!commandOk)
                return Fail(targetIsCapital
                    ? "Absolution and Excommunication require a normal village target."
                    : "This monk command requires a capital target.");

            // Commands 1, 3 and 5 also need the target to be a parish capital.
            if ((command == 1 || command == 3 || command == 5) && !targetIsParishCapital)
                return Fail("Blessing, Restoration, and Inquisition require a parish capital target.");

            return Ok();
        }

        private static FastActionValidation Ok() => new FastActionValidation(true, "");

        private static FastActionValidation Fail(string error) => new FastActionValidation(false, error);
    }
}
