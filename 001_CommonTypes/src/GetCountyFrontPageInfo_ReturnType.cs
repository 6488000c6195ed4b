/*
 * County front-page reply with the same defaults as the country one: IDs -1, names empty and
 * election time MinValue, plus the flag count, tax, gold and walls.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetCountyFrontPageInfo_ReturnType:Common_ReturnData
	{
		public int countyID=-1;
		public int leaderID=-1;
		public int underLevelLeaderID=-1;
		public int numCountyFlags;
		public int taxRate;
		public int gold;
		
		public string leaderName="";
		public string underLevelLeaderName="";
		
		public WallInfo[] countyWallInfo;
		
		public DateTime nextElectionTime=DateTime.MinValue;
	}
}
