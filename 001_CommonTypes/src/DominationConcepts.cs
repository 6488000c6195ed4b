/*
 * Holds fixed rules for a domination world and the data used for AI invasions. AIWorldSettings
 * keeps two invasion village lists, one chosen when EUAI is true and the other when it is false.
 * It also has two lookups that turn those village IDs into x,y coordinates for the same flag, and
 * every ID in each list has a case in both lookups. AIWorldInvasionData and
 * AIWorldInvasionAttackData are serializable records of an invasion and of a single attack.
 */
using System;

namespace CommonTypes
{
	/// <summary>
	/// This class provides static information about the rules of the current domination world
	/// </summary>
	public class DominationWorldValues
	{
		public const int CAPITALTAXCAP = 50;

		public const int INFLUENCECOST = 100;		// how much gold it costs to influence someone


		public const int WORLD_DURATION = 92;		// how many days the world lasts
		public const int WORLD_START_END_HOUR = 14;
	}

	public class AIWorldSettings
	{
		public const int USER_Rat = 1;
		public const int USER_Snake = 2;
		public const int USER_Pig = 3;
		public const int USER_Wolf = 4;

		// to change the villages used for AI world just edit this constant
		static int[] invasionVillagesUK = new int[] {	15213,
													66038,
													26294,
													43792,
													90983,
													98632,
													60718,
													82690,
													69746,
													30206,
													2672,
													37595,
													39044,
													33049,
													55419
												};

		/// <summary>
		/// Returns the static array itself rather than a copy, so a caller that writes into it
		/// changes the list for every later call.
		/// </summary>
		static public int[] getInvasionVillages(bool EUAI)
		{
			if( EUAI == false )
			{
				return invasionVillagesUK;
			}

			return invasionVillagesEU;
		}

		/// <summary>
		/// This is declared after the method that reads it, but static field initializers run
		/// before any static member is used, so the order here does not matter.
		/// </summary>
		static int[] invasionVillagesEU = new int[] {	74613,
													105772,
													19497,
													25924,
													18661,
													35661,
													39768,
													17122,
													33634,
													105858
												};

		/// <summary>
		/// On a match it sets both x and y and returns true. For an ID not in the chosen table it
		/// returns false and leaves x and y as the caller passed them. Example: villageID 66038
		/// with EUAI false gives x=1726, y=139.
		/// </summary>
		public static bool getAIWorldVillageLocation(int villageID, ref int x, ref int y, bool EUAI)
		{
			if( EUAI == false )
			{
				switch(villageID)
				{
					case 66038:
						x = 1726; y = 139;
						break;
				
					case 26294:
						x = 1940; y = 778;
						break;

					case 43792:
						x = 2250; y = 1124;
						break;

					case 90983:
						x = 2431; y = 1755;
						break;

					case 60718:
						x = 2525; y = 2861;
						break;
				
					case 82690:
						x = 2060; y = 2979;
						break;

					case 55419:
						x = 564; y = 746;
						break;

					case 33049:
						x = 221; y = 1323;
						break;

					case 39044:
						x = 33; y = 1911;
						break;

					case 37595:
						x = 403; y = 2739;
						break;

					case 30206:
						x = 709; y = 2862;
						break;

					case 2672:
						x = 978; y = 2307;
						break;

					case 15213:
						x = 1020; y = 29;
						break;

					case 98632:
						x = 2554; y = 1806;
						break;

					case 69746:
						x = 1656; y = 2996;
						break;

					default:
						return false;
				}
			}
			else
			{
				switch(villageID)
				{
					case 74613:
						x = 50; y = 1517;
						break;

					case 105772:
						x = 665; y = 293;
						break;

					case 19497:
						x = 50; y = 2550;
						break;

					case 25924:
						x = 786; y = 2537;
						break;

					case 18661:
						x = 1700; y = 2550;
						break;

					case 35661:
						x = 2569; y = 2550;
						break;

					case 39768:
						x = 2249; y = 2012;
						break;

					case 17122:
						x = 2555; y = 1929;
						break;
				
					case 33634:
						x = 2353; y = 50;
						break;

					case 105858:
						x = 1531; y = 1109;
						break;

					default:
						return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Takes the same IDs and follows the same contract as getAIWorldVillageLocation, but reads
		/// a separate coordinate table. For 66038 with EUAI false it gives x=1368, y=303 instead of
		/// 1726, 139, so callers must pick the method whose table they need.
		/// </summary>
		public static bool getAIWorldOriginalVillageLocation(int villageID, ref int x, ref int y, bool EUAI)
		{
			if( EUAI == false )
			{
				switch(villageID)
				{
					case 66038:
						x = 1368; y = 303;
						break;
				
					case 26294:
						x = 1621; y = 824;
						break;

					case 43792:
						x = 1933; y = 1376;
						break;

					case 90983:
						x = 2272; y = 1883;
						break;

					case 60718:
						x = 2457; y = 2626;
						break;
				
					case 82690:
						x = 1999; y = 2757;
						break;

					case 55419:
						x = 924; y = 732;
						break;

					case 33049:
						x = 458; y = 1474;
						break;

					case 39044:
						x = 266; y = 1931;
						break;

					case 37595:
						x = 388; y = 2406;
						break;

					case 30206:
						x = 1177; y = 2826;
						break;

					case 2672:
						x = 1157; y = 2379;
						break;

					case 15213:
						x = 1034; y = 292;
						break;

					case 98632:
						x = 2481; y = 1953;
						break;

					case 69746:
						x = 1566; y = 2758;
						break;

					default:
						return false;
				}
			}
			else
			{
				switch(villageID)
				{
					case 74613:
						x = 442; y = 1625;
						break;

					case 105772:
						x = 1111; y = 628;
						break;

					case 19497:
						x = 364; y = 2294;
						break;

					case 25924:
						x = 1044; y = 2311;
						break;

					case 18661:
						x = 1764; y = 2341;
						break;

					case 35661:
						x = 2454; y = 2310;
						break;

					case 39768:
						x = 1966; y = 1927;
						break;

					case 17122:
						x = 2420; y = 1501;
						break;
				
					case 33634:
						x = 2302; y = 644;
						break;

					case 105858:
						x = 1580; y = 1250;
						break;

					default:
						return false;
				}
			}

			return true;
		}
	}

	/// <summary>
	/// Marked Serializable so instances can pass through .NET serialization, which stores these
	/// public fields.
	/// </summary>
	[Serializable]
	public class AIWorldInvasionData
	{
		public int      invasionID;
		public int      invasionVillageID;
		public int      targetVillageID;
		public int      aiType;
		public int      level;
		public int      radius;
		public int      numTargets;
		public int      captainPercent;
		public DateTime date;
	}

	[Serializable]
	public class AIWorldInvasionAttackData
	{
		/// <summary>
		/// Declared as a long, unlike the int invasionID in AIWorldInvasionData.
		/// </summary>
		public long     invasionAttackID;
		public int      invasionVillageID;
		public int      targetVillageID;
		public int      aiType;
		public int      strength;
		public int      capture;
		public DateTime date;
	}
}
