/*
 * Reply with the requests made and received, liege lord info, vassals and a village ID of -1.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class UpdateSelectedTitheType_ReturnType:Common_ReturnData
	{
		public VassalRequestInfo[] requestsYouveMade;
		public VassalRequestInfo[] requestsOfYou;
		public VassalInfo liegeLordInfo;
		public VassalInfo[] vassals;
		public int villageID=-1;
	}
}
