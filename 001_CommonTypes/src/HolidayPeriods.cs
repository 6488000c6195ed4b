using System;

namespace CommonTypes
{
	/// <summary>
	/// This class is used to define special days within the year for various festivals
	/// </summary>
	public class HolidayPeriods
	{
		/// <summary>
		/// True on 1 January and every day of December; the time of day is ignored.
		/// </summary>
		public static bool xmas(DateTime currentDate)
		{
			if( currentDate.Month == 1 )
			{
				if (currentDate.Day <= 1) // New Years Day only!!
				{
					return true;
				}
			}
			else if( currentDate.Month == 12 )
			{
				if (currentDate.Day >= 1)  // All December!!
				{
					return true;
				}
			}
			
			return false;
		}
	}
}
