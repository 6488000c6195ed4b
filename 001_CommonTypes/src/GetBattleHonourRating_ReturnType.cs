/*
 * Reply with the honour rating, raze cost, capture flag, rank, target village (-1 by default) and
 * user name.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetBattleHonourRating_ReturnType:Common_ReturnData
	{
		public int honourRating;
		public int razeHonourCost;
		public bool honourCostOnCapture;
		public int rank;
		public int targetVillageID=-1;
		public string userName="";
	}
}
