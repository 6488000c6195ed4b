/*
 * Serializable report of a vassal's troops, split by unit type across stationed, en-route and
 * attacking groups, with honour and rank data; TotalTroops derives one count from the fifteen
 * troop fields.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetVassalArmyInfo_ReturnType:Common_ReturnData
	{
		public string userName="";
		public int vassalVillageID;
		public int liegeLordVillageID;
		public int numStationedTroops_Peasants;
		public int numStationedTroops_Pikemen;
		public int numStationedTroops_Archers;
		public int numStationedTroops_Swordsmen;
		public int numStationedTroops_Catapults;
		public int numEnrouteTroops_Peasants;
		public int numEnrouteTroops_Pikemen;
		public int numEnrouteTroops_Archers;
		public int numEnrouteTroops_Swordsmen;
		public int numEnrouteTroops_Catapults;
		public int numAttackingTroops_Peasants;
		public int numAttackingTroops_Pikemen;
		public int numAttackingTroops_Archers;
		public int numAttackingTroops_Swordsmen;
		public int numAttackingTroops_Catapults;
		
		public int honourRating;
		public int razeHonourCost;
		public bool honourCostOnCapture;
		public int rank;
		
		public int targetVillageID=-1;
		
		/// <summary>
		/// Sums all fifteen troop counts with plain int addition; for example, 10 stationed
		/// peasants, 5 en-route archers and 3 attacking catapults, with all else zero, give 18. The
		/// value is recomputed on each read and never stored.
		/// </summary>
		public int TotalTroops
		{
			get
			{
				return numStationedTroops_Peasants	+ numStationedTroops_Pikemen
						+ numStationedTroops_Archers	+ numStationedTroops_Swordsmen
						+ numStationedTroops_Catapults	+ numEnrouteTroops_Peasants
						+ numEnrouteTroops_Pikemen		+ numEnrouteTroops_Archers
						+ numEnrouteTroops_Swordsmen	+ numEnrouteTroops_Catapults
						+ numAttackingTroops_Peasants	+ numAttackingTroops_Pikemen
						+ numAttackingTroops_Archers	+ numAttackingTroops_Swordsmen
						+ numAttackingTroops_Catapults;
			}
		}
	}
}
