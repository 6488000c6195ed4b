/*
 * Reply with a village ID of -1, army data and counts of five troop types.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class SendTroopsToCapital_ReturnType:Common_ReturnData
	{
		public int villageID=-1;
		public ArmyReturnData armyData;
		public int numPeasants;
		public int numArchers;
		public int numPikemen;
		public int numSwordsmen;
		public int numCatapults;
	}
}
