/*
 * Plain data holder describing one world; every string field starts as String.Empty, so a new
 * instance never has null strings.
 */
using System;

namespace CommonTypes
{

	public class WorldInfo
	{
		public string	WorldName			= String.Empty;
		public int		KingdomsWorldID;
		public bool		NewWorld;
		public bool		AvailableToJoin;
		public bool		Online;
		public bool		Playing;
		public int		Ordinal;
		public string	ShortDesc			= String.Empty;
		public int		ActiveAge;
		public string	Supportculture		= String.Empty;
		public string	MapCulture			= String.Empty;
		public int		lastLoginTime;

		/// <summary>
		/// Connection details are split into five strings; even the port is text, not a number.
		/// </summary>
		public string	Host				= String.Empty;
		public string	HostPath			= String.Empty;
		public string	HostPort			= String.Empty;
		public string	HostProtocol		= String.Empty;
		public string	HostExt				= String.Empty;

		/// <summary>
		/// Nothing here checks that contest start precedes end.
		/// </summary>
		public int		ContestStartTime;
		public int		ContestEndTime;
		public int		ContestID;
		public ContestType ContestStat;
        public string ContestName = string.Empty;
        public string ContestDescription = string.Empty;

        public bool IsGuestOnly;
        public bool IsMobileOnly;
	}
}
