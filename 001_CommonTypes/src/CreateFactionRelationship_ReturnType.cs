/*
 * Serializable reply listing ally and enemy IDs as int arrays.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class CreateFactionRelationship_ReturnType:Common_ReturnData
	{
		public int[] yourAllies;
		public int[] yourEnemies;
	}
}
