/*
 * Same shape as the liege-lord break reply: a village ID, the liege lord record and the vassal
 * records.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class BreakVassalage_ReturnType:Common_ReturnData
	{
		public int villageID;
		public VassalInfo liegeLordInfo;
		public VassalInfo[] vassals;
	}
}
