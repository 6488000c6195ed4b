/*
 * Combines vassal info (village, liege lord, vassals, requests made and received) with resource
 * stats, the current time, and gold and honour levels and rates.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class VassalSendResources_ReturnType:Common_ReturnData
	{
		public int villageID;
		public VassalInfo liegeLordInfo;
		public VassalInfo[] vassals;
		public VassalRequestInfo[] requestsYouveMade;
		public VassalRequestInfo[] requestsOfYou;
		
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
		public DateTime currentTime;
		public double currentGoldLevel;
		public double currentGoldRate;
		public double currentHonourLevel;
		public double currentHonourRate;
	}
}
