namespace CommonTypes
{
	/// <summary>
	/// This class exists to provide quick access to a range of constants used
	/// to define area types in various pieces of logic within the server
	/// </summary>
	public class AreaType
	{
		public const int COUNTRY = 0;
		public const int PROVINCE = 1;
		public const int COUNTY = 2;
		public const int PARISH = 3;
		public const int VILLAGE = 4;
		public const int FACTION = 5;
		public const int HOUSE = 6;
		/// <summary>
		/// 7 is unused, and HELP and chat codes share this numbering with map areas.
		/// </summary>
		public const int HELP = 8;
		public const int CHAT_COUNTY = 9;
		public const int LANG_EN = 10;
		public const int LANG_DE = 11;
		public const int LANG_FR = 12;
		public const int LANG_RU = 13;
		public const int LANG_ES = 14;
		public const int LANG_PL = 15;
		public const int LANG_TR = 16;
		public const int LANG_IT = 17;
		public const int LANG_PT = 18;

		/// <summary>
		/// Kept apart at 21, above the language codes 10 to 18.
		/// </summary>
		public const int PARISH_SPECIAL= 21;
	}
}
