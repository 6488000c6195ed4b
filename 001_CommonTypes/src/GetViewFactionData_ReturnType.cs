/*
 * Reply with faction members, faction data, and ally and enemy ID arrays.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetViewFactionData_ReturnType:Common_ReturnData
	{
		public FactionMemberData[] members;
		public FactionData factionData;
		public int[] yourAllies;
		public int[] yourEnemies;
	}
}
