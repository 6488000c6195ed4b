/*
 * Copies one row's castle and troop presets onto a chosen set of rows. The result is a new list of
 * value rows, so the input list is not modified.
 */
using System.Collections.Generic;
using System.Linq;

namespace GothBot.Core.Defence
{
    /// <summary>
    /// One timer preset row, narrowed to the columns the bulk-copy logic cares about:
    /// its Id and the two values the copy writes, CastlePreset and TroopPreset.
    /// </summary>
    public readonly record struct CastlePresetRow(int Id, string CastlePreset, string TroopPreset);

    /// <summary>
    /// Pure decision of the bulk castle-and-troop preset copy. List in, a new list out,
    /// no database and no UI.
    /// </summary>
    public static class CastlePresetCopyPlanner
    {
        /// <summary>
        /// Returns a new list where every row whose Id is in <paramref name="targetIds"/> takes the source row's
        /// CastlePreset and TroopPreset.
        ///
        /// <paramref name="sourceId"/> is the one preset being copied FROM. If the source row also appears in
        /// targetIds it is overwritten with its own values, which changes nothing.
        /// </summary>
        /// <remarks>
        /// If <paramref name="sourceId"/> matches no row in <paramref name="rows"/>, the copy has nothing to write
        /// and the unchanged list is returned rather than throwing.
        /// </remarks>
        public static IReadOnlyList<CastlePresetRow> CopyPresets(
            IReadOnlyList<CastlePresetRow> rows,
            int sourceId,
            IReadOnlyCollection<int> targetIds)
        {
            // If ids repeat, only the first row with the source id is used.
            var sourceIndex = -1;
            for (var i = 0; i < rows.Count; i++)
            {
                if (rows[i].Id == sourceId)
                {
                    sourceIndex = i;
                    break;
                }
            }

            // When the source is missing, the same list instance is returned, not a copy.
            if (sourceIndex < 0)
                return rows;

            var source = rows[sourceIndex];
            // The target ids go into a set so each row's membership check is constant time. Ids
            // that match no row are ignored, and duplicates have no extra effect.
            var targetSet = new HashSet<int>(targetIds);
            // Rows keep their order and Id; e.g. source 1 with targets {2, 9} changes only row 2
            // when no row 9 exists.
            return rows.Select(r => targetSet.Contains(r.Id)
                ? r with { CastlePreset = source.CastlePreset, TroopPreset = source.TroopPreset }
                : r)
                .ToList();
        }
    }
}
