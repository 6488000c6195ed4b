/*
 * Reply with research data, the current time and a current points count.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetResearchData_ReturnType:Common_ReturnData
	{
		public ResearchData researchData;
		public DateTime currentTime;
		public int currentPoints;
	}
}
