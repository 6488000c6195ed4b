/*
 * Serializable reply listing house ally and house enemy IDs as int arrays.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class CreateHouseRelationship_ReturnType:Common_ReturnData
	{
		public int[] yourHouseAllies;
		public int[] yourHouseEnemies;
	}
}
