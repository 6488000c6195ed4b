/*
 * Wraps a full parish members reply inside its own return data.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class MakeParishVote_ReturnType:Common_ReturnData
	{
		public GetParishMembersList_ReturnType returnData;
	}
}
