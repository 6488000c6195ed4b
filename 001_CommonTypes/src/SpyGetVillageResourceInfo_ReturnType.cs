/*
 * Reply with the time, a village ID of -1 and a loot-data resource record.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class SpyGetVillageResourceInfo_ReturnType:Common_ReturnData
	{
		public DateTime currentTime;
		public int villageID=-1;
		public ArmyLootData resourceData;
	}
}
