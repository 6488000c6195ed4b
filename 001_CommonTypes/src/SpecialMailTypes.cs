namespace CommonTypes
{
	/// <summary>
	/// This class exists to provide quick access to a range of constants used
	/// to define various proclamation modes
	/// </summary>
	public class SpecialMailTypes
	{
		/// <summary>
		/// Codes 2 to 7 are proclamation scopes; 1 and 8 are direct mail to individuals.
		/// </summary>
		public const int FIREFLY_MAIL = 1;	// normal messages to an individual
		public const int HOUSE_MAIL = 2;	// house proclamation
		public const int FACTION_MAIL = 3;	// faction-specific proclamation
		public const int PARISH_MAIL = 4;	// parish limited proclamation
		public const int COUNTY_MAIL = 5;	// county limited proclamation
		public const int PROVINCE_MAIL = 6;	// province limited proclamation
		public const int COUNTRY_MAIL = 7;	// country limited proclamation
		public const int FIREFLY_MAIL_BATCH = 8;	// normal messages to a range of individuals (or just one)
		public const int FIREFLY_MAIL_BATCH_SIZE = 100;

		// How many days long the proclamation gaps are
		public const int PROCLAMATION_GAPS_PARISH = 7;
		public const int PROCLAMATION_GAPS_COUNTY = 7;
		/// <summary>
		/// Wider areas wait less: parish and county 7 days, province and country 3, house 1.
		/// </summary>
		public const int PROCLAMATION_GAPS_PROVINCE = 3;
		public const int PROCLAMATION_GAPS_COUNTRY = 3;
		public const int PROCLAMATION_GAPS_HOUSE = 1;
	}
}
