/*
 * Serializable reply pairing research data with the current time.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class DoResearch_ReturnType:Common_ReturnData
	{
		public ResearchData researchData;
		public DateTime currentTime;
	}
}
