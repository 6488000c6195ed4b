/*
 * Reply with an invites array, an applications list and an array of house data.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class FactionLeave_ReturnType:Common_ReturnData
	{
		public FactionInviteData[] invites;
		public List<FactionInviteData> applications;
		
		public HouseData[] m_houseData;
	}
}
