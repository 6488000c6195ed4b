/*
 * Reply with a target village and three booleans: already has liege lord, rank too high, invalid
 * target.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetPreVassalInfo_ReturnType:Common_ReturnData
	{
		public int targetVillageID;
		public bool alreadyHasLiegeLord;
		public bool rankTooHigh;
		public bool invalidTarget;
	}
}
