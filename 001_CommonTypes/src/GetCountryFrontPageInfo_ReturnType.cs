/*
 * Serializable front-page reply whose IDs default to -1, names to empty and next election to
 * MinValue; counts, tax and gold start at zero; it also carries wall entries and the leaderMale
 * flag.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetCountryFrontPageInfo_ReturnType:Common_ReturnData
	{
		public int countryID=-1;
		public int leaderID=-1;
		public int underLevelLeaderID=-1;
		public int numCountryFlags;
		public int taxRate;
		public int gold;
		
		public string leaderName="";
		public string underLevelLeaderName="";
		
		public WallInfo[] countryWallInfo;
		
		public DateTime nextElectionTime=DateTime.MinValue;
		
		public bool leaderMale;
	}
}
