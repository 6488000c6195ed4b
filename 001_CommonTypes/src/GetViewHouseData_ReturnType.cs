/*
 * Reply with a faction array, total points, ally and enemy arrays, and a house ID of -1.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetViewHouseData_ReturnType:Common_ReturnData
	{
		public FactionData[] factions;
		public int totalPoints;
		public int[] yourAllies;
		public int[] yourEnemies;
		public int m_houseID=-1;
	}
}
