/*
 * Spy army reply in which every count, in and out per type, plus the total and village ID,
 * defaults to -1, so unset values differ from a real zero.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class SpyGetArmyInfo_ReturnType:Common_ReturnData
	{
		public int villageID=-1;
		public int numTroops=-1;
		public int numArchersIn=-1;
		public int numPeasantsIn=-1;
		public int numPikemenIn=-1;
		public int numSwordsmenIn=-1;
		public int numCatapultsIn=-1;
		public int numArchersOut=-1;
		public int numPeasantsOut=-1;
		public int numPikemenOut=-1;
		public int numSwordsmenOut=-1;
		public int numCatapultsOut=-1;
	}
}
