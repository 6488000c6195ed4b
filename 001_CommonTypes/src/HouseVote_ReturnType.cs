/*
 * Same fields as the house-leader vote reply: factions, change position, own faction, house data
 * and vote.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class HouseVote_ReturnType:Common_ReturnData
	{
		public List<FactionData> factionsList;
		public long currentFactionChangePos;
		public FactionData yourFaction;
		
		public HouseData[] m_houseData;
		public HouseVoteData m_houseVoteData;
	}
}
