/*
 * Like the capital reply, with a village, army data and five troop counts, plus a nested vassal
 * army info reply.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class SendTroopsToVassal_ReturnType:Common_ReturnData
	{
		public int villageID=-1;
		public ArmyReturnData armyData;
		public GetVassalArmyInfo_ReturnType vassalArmyReturnData;
		public int numPeasants;
		public int numArchers;
		public int numPikemen;
		public int numSwordsmen;
		public int numCatapults;
	}
}
