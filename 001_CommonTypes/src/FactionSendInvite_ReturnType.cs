/*
 * Serializable reply carrying only the faction's member array.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class FactionSendInvite_ReturnType:Common_ReturnData
	{
		public FactionMemberData[] members;
	}
}
