namespace CommonTypes
{
	/// <summary>
	/// This class exists to provide quick access to a range of constants 
	/// defining the ranks within a faction
	/// </summary>
	public class FactionRanks
	{
		/// <summary>
		/// Pending and dismissed states are negative; actual ranks are zero or above.
		/// </summary>
		public const int DISMISS = -2;
		public const int INVITE_PENDING = -1;
		public const int APPLICATION_PENDING = -3;
		public const int COMMONER = 0;
		public const int LEADER = 1;
		public const int OFFICER = 2;
		public const int OBSOLETE_SERGEANT = 3;

		public const int HOUSE_MARSHALL = 10;
		/// <summary>
		/// Same value as COMMONER, so a zero rank reads as either.
		/// </summary>
		public const int HOUSE_MEMBER = 0;
	}
}
