/*
 * Reply with army data, a village ID of -1, resource stats and the current time.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class SendReinforcements_ReturnType:Common_ReturnData
	{
		public ArmyReturnData armyData;
		public int villageID=-1;
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
		public DateTime currentTime;
	}
}
