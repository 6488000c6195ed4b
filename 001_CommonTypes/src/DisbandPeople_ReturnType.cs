/*
 * Serializable reply for a village whose ID is -1 until set, with the time, gold level and rate,
 * resource stats, people and market traders.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class DisbandPeople_ReturnType:Common_ReturnData
	{
		public int villageID=-1;
		public DateTime currentTime;
		public double currentGoldLevel;
		public double currentGoldRate;
		
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
		
		public List<PersonData> people;
		public List<MarketTraderData> marketTraders;
	}
}
