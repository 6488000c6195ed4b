/*
 * Result pair returned by FastActionRules: whether a request is allowed and, if it is not, a short
 * reason.
 */
namespace GothBot.Core.FastActions
{
    /// <summary>
    /// Outcome of validating a single fast-action request against the
    /// human-playable rules. Immutable; pure data.
    /// </summary>
    public readonly struct FastActionValidation
    {
        /// <summary>
        /// Takes both values as given; FastActionRules pairs true with an empty error and false
        /// with a message.
        /// </summary>
        public FastActionValidation(bool allowed, string error)
        {
            Allowed = allowed;
            Error = error;
        }

        /// <summary>True when the request conforms to the rules.</summary>
        public bool Allowed { get; }

        /// <summary>
        /// Short reason when <see cref="Allowed"/> is false; empty string
        /// when allowed.
        /// </summary>
        public string Error { get; }
    }
}
