/*
 * Serializable reply with the faction's member array and the caller's faction data.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class CreateFaction_ReturnType:Common_ReturnData
	{
		public FactionMemberData[] members;
		public FactionData yourFaction;
	}
}
