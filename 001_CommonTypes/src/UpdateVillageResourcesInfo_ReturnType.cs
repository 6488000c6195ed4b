/*
 * Reply with a village ID of -1, resource stats, the current time, and gold and honour levels and
 * rates.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class UpdateVillageResourcesInfo_ReturnType:Common_ReturnData
	{
		public int villageID=-1;
		
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
		public DateTime currentTime;
		public double currentGoldLevel;
		public double currentGoldRate;
		public double currentHonourLevel;
		public double currentHonourRate;
	}
}
