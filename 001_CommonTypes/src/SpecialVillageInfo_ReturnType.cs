/*
 * Reply with a village ID, a resource type and a resource level as ints.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class SpecialVillageInfo_ReturnType:Common_ReturnData
	{
		public int villageID;
		public int resourceType;
		public int resourceLevel;
	}
}
