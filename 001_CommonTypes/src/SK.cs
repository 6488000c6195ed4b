/*
 * Gives callers localized text through the shared SKLocalization instance, or returns the supplied
 * default (or an empty string) when no instance is loaded. The constructor stores the lookup
 * result, and the implicit conversion hands that result over as a string.
 */
using System;

namespace CommonTypes
{
    public class SK
    {
        public string m_result = "";

        public SK(string ID, string defaultText)
        {
            if (SKLocalization.Instance == null)
            {
                m_result = defaultText;
                return;
            }

            m_result = SKLocalization.Instance.getString(ID, defaultText);
        }

        public static string Text(string ID, string defaultText)
        {
            if (SKLocalization.Instance == null)
            {
                return defaultText;
            }

            return SKLocalization.Instance.getString(ID, defaultText);
        }

        public static string Text(string ID)
        {
            if (SKLocalization.Instance == null)
            {
                return "";
            }

            return SKLocalization.Instance.getString(ID, "");
        }

        /// <summary>
        /// This is the same lookup as Text(ID), so a missing key is still recorded in the table
        /// with an empty default.
        /// </summary>
        public static string NoStoreText(string ID)
        {
            if (SKLocalization.Instance == null)
            {
                return "";
            }

            return SKLocalization.Instance.getString(ID, "");
        }

        public static implicit operator String(SK sk)
        {
            return sk.m_result;
        }
    }
}
