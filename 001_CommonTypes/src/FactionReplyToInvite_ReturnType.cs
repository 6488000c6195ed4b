/*
 * Reply combining faction members, faction data, invites and applications, a decline flag, and
 * separate ally and enemy ID arrays for factions and for houses.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class FactionReplyToInvite_ReturnType:Common_ReturnData
	{
		public FactionMemberData[] members;
		public FactionData yourFaction;
		public FactionInviteData[] invites;
		public List<FactionInviteData> applications;
		public bool decline;
		public int[] yourAllies;
		public int[] yourEnemies;
		
		public int[] yourHouseAllies;
		public int[] yourHouseEnemies;
	}
}
