/*
 * Wraps a full province election reply inside its own return data.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class MakeProvinceVote_ReturnType:Common_ReturnData
	{
		public GetProvinceElectionInfo_ReturnType returnData;
	}
}
