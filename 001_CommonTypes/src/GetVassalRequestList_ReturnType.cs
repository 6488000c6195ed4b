/*
 * Reply with a village ID of -1 and arrays of the requests made and received.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetVassalRequestList_ReturnType:Common_ReturnData
	{
		public int villageID=-1;
		public VassalRequestInfo[] requestsYouveMade;
		public VassalRequestInfo[] requestsOfYou;
	}
}
