/*
 * Wraps a full county election reply inside its own return data.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class MakeCountyVote_ReturnType:Common_ReturnData
	{
		public GetCountyElectionInfo_ReturnType returnData;
	}
}
