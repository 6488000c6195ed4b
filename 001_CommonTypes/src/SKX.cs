/*
 * Mirrors SK's members but ignores all arguments, performs no lookup, and always yields the same
 * fixed placeholder string.
 */
using System;

namespace CommonTypes
{
    public class SKX
    {
        public SKX(string ID, string defaultText)
        {
        }

        public static string Text(string ID, string defaultText)
        {
            return "XXXX";
        }

        public static string Text(string ID)
        {
            return "XXXX";
        }

        public static implicit operator String(SKX sk)
        {
            return "XXXX";
        }
    }
}
