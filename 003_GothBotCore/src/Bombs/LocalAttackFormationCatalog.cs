/*
 * Lists formation names by scanning a settings folder for AttackSetup_*.cas files and stripping
 * the prefix and extension; a blank or missing folder gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GothBot.Core.Bombs
{
    public static class LocalAttackFormationCatalog
    {
        private const string Prefix = "AttackSetup_";

        public static List<string> ReadNames(string settingsDirectory)
        {
            if (string.IsNullOrWhiteSpace(settingsDirectory) || !Directory.Exists(settingsDirectory))
                return new List<string>();

            // The ordinal StartsWith recheck keeps only exact-case prefixes, and a name that is
            // only the prefix is dropped.
            return Directory.GetFiles(settingsDirectory, "AttackSetup_*.cas")
                .Select(Path.GetFileNameWithoutExtension)
                .Where(name => name != null && name.StartsWith(Prefix, StringComparison.Ordinal))
                .Select(name => name.Substring(Prefix.Length))
                .Where(name => name.Length > 0)
                .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }
    }
}
