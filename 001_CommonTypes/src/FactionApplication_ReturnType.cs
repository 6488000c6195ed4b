/*
 * Reply that holds invites as an array but applications as a List.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class FactionApplication_ReturnType:Common_ReturnData
	{
		public FactionInviteData[] invites;
		public List<FactionInviteData> applications;
	}
}
