/*
 * Reply with the time, research data, a village ID of -1 and a user name.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class SpyGetResearchInfo_ReturnType:Common_ReturnData
	{
		public DateTime currentTime;
		public ResearchData researchData;
		public int villageID=-1;
		public string userName="";
	}
}
