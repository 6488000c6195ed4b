/*
 * Same five fields as the house vote replies: faction list, change position, own faction, house
 * data and vote data.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class SelfJoinHouse_ReturnType:Common_ReturnData
	{
		public List<FactionData> factionsList;
		public long currentFactionChangePos;
		public FactionData yourFaction;
		
		public HouseData[] m_houseData;
		public HouseVoteData m_houseVoteData;
	}
}
