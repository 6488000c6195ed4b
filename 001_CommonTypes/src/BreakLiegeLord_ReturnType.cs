/*
 * Serializable reply holding a village ID plus liege lord and vassal records.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class BreakLiegeLord_ReturnType:Common_ReturnData
	{
		public int villageID;
		public VassalInfo liegeLordInfo;
		public VassalInfo[] vassals;
	}
}
