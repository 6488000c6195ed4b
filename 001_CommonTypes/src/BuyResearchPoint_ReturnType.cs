/*
 * Serializable reply pairing research data with the current time and the gold level and rate.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class BuyResearchPoint_ReturnType:Common_ReturnData
	{
		public ResearchData researchData;
		public DateTime currentTime;
		public double currentGoldLevel;
		public double currentGoldRate;
	}
}
