/*
 * Reply with a village ID of -1, the requests made and received, liege lord info and vassals.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class HandleVassalRequest_ReturnType:Common_ReturnData
	{
		public int villageID=-1;
		public VassalRequestInfo[] requestsYouveMade;
		public VassalRequestInfo[] requestsOfYou;
		public VassalInfo liegeLordInfo;
		public VassalInfo[] vassals;
	}
}
