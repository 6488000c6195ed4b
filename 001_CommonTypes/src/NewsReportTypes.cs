namespace CommonTypes
{
	/// <summary>
	/// defines news report constants
	/// </summary>
	public class NewsReportTypes
	{
		/// <summary>
		/// Report codes start at 1; new kinds should take unused numbers.
		/// </summary>
		public const int RANK_UP = 1;
		public const int VILLAGE_CAPTURED = 2;
		public const int VASSAL_CHANGE = 3;
		public const int NUM_BANDITCAMP_DESTROYED = 4;
	}
}
