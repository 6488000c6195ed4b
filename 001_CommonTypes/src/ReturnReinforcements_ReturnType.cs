/*
 * Reply carrying two army records, armyData and armyData2.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class ReturnReinforcements_ReturnType:Common_ReturnData
	{
		public ArmyReturnData armyData;
		public ArmyReturnData armyData2;
	}
}
