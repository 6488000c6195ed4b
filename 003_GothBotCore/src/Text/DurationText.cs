/*
 * Cuts text at the first dot, so "00:05:30.25" becomes "00:05:30"; text without a dot comes back
 * unchanged.
 */
using System;

namespace GothBot.Core.Text;

public static class DurationText
{
    public static string WithoutFraction(string value)
    {
        if (value == null) {
            throw new ArgumentNullException(nameof(value));
        }

        var fraction = value.IndexOf('.');
        return fraction < 0 ? value : value.Substring(0, fraction);
    }
}
