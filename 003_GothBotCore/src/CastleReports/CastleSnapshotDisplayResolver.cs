/*
 * Maps the report type of a captured castle report to the camp mode and village id its snapshot is
 * shown under. It uses a fixed switch and falls back to the target village.
 */
namespace GothBot.Core.CastleReports
{
    /// <summary>
    /// Resolves which display village id and camp_mode a castle snapshot uses
    /// based on the report type that triggered it.
    /// Internal display IDs are negative so they never collide with a real
    /// village id.
    /// </summary>
    public static class CastleSnapshotDisplayResolver
    {
        public readonly struct Result
        {
            public int CampMode { get; }
            public int DisplayVillageId { get; }

            public Result(int campMode, int displayVillageId)
            {
                CampMode = campMode;
                DisplayVillageId = displayVillageId;
            }
        }

        public static Result Resolve(int reportType, int targetVillageId, string? otherUser)
        {
            switch (reportType)
            {
                case 26:  return new Result(1, -2);
                case 27:  return new Result(2, -3);
                // Type 21 gets its own display id only when otherUser is null or empty. Otherwise
                // break leaves the switch, and the real target village id is used with camp mode
                // 0.
                case 21:  if (string.IsNullOrEmpty(otherUser)) return new Result(0, -4); break;
                case 54:  return new Result(0, -5);
                case 55:  return new Result(0, -6);
                case 56:  return new Result(0, -7);
                case 57:  return new Result(0, -8);
                case 121: return new Result(0, -9);
                case 122: return new Result(0, -10);
                case 126: return new Result(0, -11);
                case 133: return new Result(0, -12);
            }
            // Unlisted types also end here; for example, type 99 with target 1234 gives (0, 1234).
            return new Result(0, targetVillageId);
        }
    }
}
