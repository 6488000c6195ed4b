/*
 * Reply with a village ID, the liege lord, vassals, and arrays of the requests made and received.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class VassalInfo_ReturnType:Common_ReturnData
	{
		public int villageID;
		public VassalInfo liegeLordInfo;
		public VassalInfo[] vassals;
		public VassalRequestInfo[] requestsYouveMade;
		public VassalRequestInfo[] requestsOfYou;
	}
}
