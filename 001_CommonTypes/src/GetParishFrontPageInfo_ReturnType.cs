/*
 * Parish front-page reply whose parish, leader, leader faction and under-level leader IDs default
 * to -1; tax, last tax, flags, gold and flag points start at zero, names empty, plus wall entries.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetParishFrontPageInfo_ReturnType:Common_ReturnData
	{
		public int parishID=-1;
		public int leaderID=-1;
		public int leaderFactionID=-1;
		public int underLevelLeaderID=-1;
		public int taxRate;
		public int lastTaxRate;
		public int numParishFlags;
		public int gold;
		public int totalParishFlagPoints;
		
		public string leaderName="";
		public string underLevelLeaderName="";
		
		public WallInfo[] parishWallInfo;
	}
}
