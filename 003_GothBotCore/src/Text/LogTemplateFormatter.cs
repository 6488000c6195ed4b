/*
 * Replaces each {{Name}} with the matching public property of the params object; an unknown name
 * or a null value leaves the placeholder as written.
 */
using System;
using System.Text.RegularExpressions;

namespace GothBot.Core.Text;

public static class LogTemplateFormatter
{
    public static string FormatTemplate(string template, object? @params)
    {
        if (@params == null) {
            return template;
        }
        return Regex.Replace(template, @"\{\{(\w+)\}\}", m => {
            var prop = @params.GetType().GetProperty(m.Groups[1].Value);
            var val = prop?.GetValue(@params);
            return val?.ToString() ?? m.Value;
        });
    }
}
