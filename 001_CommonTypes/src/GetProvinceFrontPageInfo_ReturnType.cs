/*
 * Province front-page reply with IDs of -1, empty names, a flag count, tax, gold, wall entries and
 * a next election time that defaults to MinValue.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetProvinceFrontPageInfo_ReturnType:Common_ReturnData
	{
		public int provinceID=-1;
		public int leaderID=-1;
		public int underLevelLeaderID=-1;
		public int numProvinceFlags;
		public int taxRate;
		public int gold;
		
		public string leaderName="";
		public string underLevelLeaderName="";
		
		public WallInfo[] provinceWallInfo;
		
		public DateTime nextElectionTime=DateTime.MinValue;
	}
}
