/*
 * Serializable faction reply joining members, the caller's faction, invites, applications, a
 * leader vote (-1), ally and enemy IDs, a faction list with its change position, house data, house
 * vote data and house alliances.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class GetFactionData_ReturnType:Common_ReturnData
	{
		public FactionMemberData[] members;
		public FactionData yourFaction;
		public FactionInviteData[] invites;
		public List<FactionInviteData> applications;		
		public int yourLeaderVote=-1;
		public int[] yourAllies;
		public int[] yourEnemies;
		
		public List<FactionData> factionsList;
		public long currentFactionChangePos;
		
		public HouseData[] m_houseData;
		public HouseVoteData m_houseVoteData;
		
		public int[] yourHouseAllies;
		public int[] yourHouseEnemies;
	}
}
