/*
 * Serializable attack-preparation reply grouping village IDs, field and in-castle troop counts,
 * attack options, castle snapshots with times, target identity, honour data, protection flags and
 * a capital attack rate.
 */
using System;

namespace CommonTypes
{
	/// <summary>
	/// This is the datatype that will be returned by the PreAttackSetup webservice function.
	/// </summary>
	[Serializable]
	public class PreAttackSetup_ReturnType:Common_ReturnData
	{
		public int parentAttackingVillage;
		public int attackingVillage;
		public int targetVillage;
		
		public int numPeasants;
		public int numArchers;
		public int numPikemen;
		public int numSwordsmen;
		public int numCatapults;
		public int numCaptains;
		
		/// <summary>
		/// The in-castle counts have no catapult entry, unlike the field counts above.
		/// </summary>
		public int numPeasantsInCastle;
		public int numArchersInCastle;
		public int numPikemenInCastle;
		public int numSwordsmenInCastle;
		public int numCaptainsInCastle;
		
		public int attackType;
		public int pillagePercent;
		public int captainsCommand;
		
		/// <summary>
		/// The snapshot bytes are carried as raw arrays.
		/// </summary>
		public byte[] castleMapSnapshot;
		public byte[] castleTroopsSnapshot;
		public DateTime lastCastleTime;
		public DateTime lastTroopTime;
		
		public int keepLevel;
		public int landType;	// this is read in the web-service
		
		/// <summary>
		/// The target user ID defaults to -1 and the name to empty until filled.
		/// </summary>
		public int targetUserID=-1;
		public string targetUserName="";
		
		public BattleHonourData battleHonourData;
		
		/// <summary>
		/// Eight independent booleans, all false by default.
		/// </summary>
		public bool protectedVillage;
		public bool protectedAttacker;
		public bool peaceVillage;
		public bool peaceAttacker;
		public bool sameHouse;
		public bool sameFaction;
		public bool vacationVillage;
		public bool vassalVacation;
		
		public double capitalAttackRate;
	}
}
