/*
 * Reply with an int array of village connecters, the current time, and gold and honour levels and
 * rates.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetVillageRankTaxTree_ReturnType:Common_ReturnData
	{
		public int[] villageConnecters;
		public DateTime currentTime;
		public double currentGoldLevel;
		public double currentGoldRate;
		public double currentHonourLevel;
		public double currentHonourRate;
	}
}
