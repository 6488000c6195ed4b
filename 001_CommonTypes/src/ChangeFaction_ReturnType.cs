/*
 * Serializable reply with village updates, a change position, a two-dimensional grid of owner
 * factions and the new faction ID.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class ChangeFaction_ReturnType:Common_ReturnData
	{
		public AreaUpdateListItem[] villageUpdateList;
		public long currentVillageChangePos;
		public int[,] villageOwnerFactions;
		public int newFactionID;
	}
}
