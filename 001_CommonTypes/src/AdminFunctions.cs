namespace CommonTypes
{
	/// <summary>
	/// This class exists to provide quick access to a range of constants used
	/// to define various admin functions
	/// </summary>
	public class AdminFunctions
	{
		/// <summary>
		/// Codes are grouped by tens: bans and kicks, roles, grants, cache, then village and quest
		/// fixes.
		/// </summary>
		public const int CHAT_BAN = 1;
		public const int MAIL_BAN = 2;
		public const int FORUM_BAN = 3;
		public const int PARISH_WALL_BAN = 4;
		public const int CHAT_KICK = 5;
		public const int PARISH_WALL_DELETE = 6;

		public const int MAKE_ADMIN = 10;
		public const int MAKE_MODERATOR = 11;
		public const int GIVE_GOLD = 21;
		public const int GIVE_HONOUR = 22;
		public const int GIVE_RP = 23;
		public const int FLUSH_CACHE = 31;
		public const int VILLAGE_RENAME = 41;
		public const int FIXUP_ACHIEVEMENTS = 42;
		public const int GIVE_QUESTS = 43;

		/// <summary>
		/// Set far above the other codes, at 1000.
		/// </summary>
		public const int GIVE_RESOURCES = 1000;
	}
}
