/*
 * Reply with the current time, a village ID of -1, resource stats, gold level and rate, and a list
 * of castle elements.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class RetrieveArmyFromGarrison_ReturnType:Common_ReturnData
	{
		public DateTime currentTime;
		public int villageID=-1;
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
		public double currentGoldLevel;
		public double currentGoldRate;
		public List<CastleElement> elements;
	}
}
