/*
 * Maps incoming command names to CoordBombWsCommandKind values through one case-insensitive table,
 * so "coordbombarm" and "CoordBombArm" resolve alike and any other name gives None.
 */
using System;
using System.Collections.Generic;

namespace GothBot.Core.Bombs
{
    public static class CoordBombWsRouter
    {
        // Every CoordBomb* command name handled here. Anything not in here
        // resolves to None rather than throwing.
        private static readonly Dictionary<string, CoordBombWsCommandKind> Table =
            new Dictionary<string, CoordBombWsCommandKind>(StringComparer.OrdinalIgnoreCase)
            {
                { "CoordBombSchedule", CoordBombWsCommandKind.Schedule },
                { "CoordBombArm", CoordBombWsCommandKind.Arm },
                { "CoordBombAbort", CoordBombWsCommandKind.Abort },
            };

        /// <summary>
        /// The empty check comes first because a null key would make the dictionary lookup throw.
        /// </summary>
        public static bool IsCoordBombCommand(string command)
        {
            return !string.IsNullOrEmpty(command) && Table.ContainsKey(command);
        }

        /// <summary>
        /// Uses the same table and null guard as IsCoordBombCommand, so the two always agree.
        /// </summary>
        public static CoordBombWsCommandKind Resolve(string command)
        {
            return !string.IsNullOrEmpty(command) && Table.TryGetValue(command, out var kind)
                ? kind
                : CoordBombWsCommandKind.None;
        }
    }
}
