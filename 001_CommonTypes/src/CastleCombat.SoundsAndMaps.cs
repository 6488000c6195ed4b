/*
 * Holds the per-battle collections, lookup tables and sound-effect tracking for the combat part of
 * CastleCombat. A sound event is recorded by pushing the current tick into a BattleSFX queue, as
 * buildingDestroyedSFX does. processSoundTrackingQueue later drops entries older than a
 * per-category gap, and each sfxGetNum method reports how many remain, which is the number of
 * recent events of that kind. The 118-by-118 route, obstacle and fire grids, the node buffers and
 * the direction tables are declared here for pathing and combat code elsewhere in the class. Two
 * comparers and a comparison method give fixed position-based orderings for troops, buildings and
 * bombard targets.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace CommonTypes
{
	public partial class CastleCombat
	{
		/// <summary>
		/// Catapult position and target as byte grid coordinates; cataTargData holds a list of
		/// these.
		/// </summary>
		public class tempCatapultData
		{
			public byte xPos;
			public byte yPos;
			public byte xTarg;
			public byte yTarg;
		}

		/// <summary>
		/// Captain position and a seconds count, all bytes, so each ranges 0 to 255.
		/// </summary>
		public class tempCaptainDetails
		{
			public byte xPos;
			public byte yPos;
			public byte seconds;
		}

		List<BattleBuilding> buildingsList = new List<BattleBuilding>();// all buildings
		List<BattleBuilding> pitList = new List<BattleBuilding>();		// buildings just having pitfalls
		List<BattleBuilding> turretList = new List<BattleBuilding>();	// turrets only
		List<BattleBuilding> ballistaList = new List<BattleBuilding>();	// ballistae only
		List<BattleTroop> defenderList = new List<BattleTroop>();		// defenders only
		List<BattleTroop> attackerList = new List<BattleTroop>();		// attackers only
		List<BattleArrow> arrowList = new List<BattleArrow>();			// arrows
		List<BattleTroop> captainsList = new List<BattleTroop>();		// all captains
		List<BattleBuilding> treasureList = new List<BattleBuilding>();	// all treasure chests
		List<BattleBuilding> bombardList = new List<BattleBuilding>();  // all bombardment sites
		List<RockMissile> rocksList = new List<RockMissile>();			// rocks from bombardments
		List<BattleTroop> dyingList = new List<BattleTroop>();			// recently killed, making dying animation (CLIENT ONLY)
		List<BattleTroop> attackersOffMapList = new List<BattleTroop>();// max of 10

		/// <summary>
		/// Prunes every sound queue against the current TickValue, using the gap for each category.
		/// The five death queues share troopDeathTickGap, the three destroyed queues share
		/// destroyedTickGap, and the rock and captain trios share rockTickGap and captainTickGap.
		/// While soundTracking is false, nothing is pruned.
		/// </summary>
		public void processSoundTrackingQueue(int arrowTickGap, int meleeLightTickGap, int meleeMetalTickGap, int infraWoodTickGap, int infraStoneTickGap,
			int oilTickGap, int ballistaBoltTickGap, int troopDeathTickGap, int destroyedTickGap, int rockTickGap, int captainTickGap, int pitsTickGap)
		{
			if (soundTracking)
			{
				this.arrowSounds.processQueue(arrowTickGap, this.TickValue);
				this.meleeLightSounds.processQueue(meleeLightTickGap, this.TickValue);
				this.meleeMetalSounds.processQueue(meleeMetalTickGap, this.TickValue);
				this.infraWoodSounds.processQueue(infraWoodTickGap, this.TickValue);
				this.infraStoneSounds.processQueue(infraStoneTickGap, this.TickValue);
				this.oilPotSounds.processQueue(oilTickGap, this.TickValue);
				this.ballistaBoltSounds.processQueue(ballistaBoltTickGap, this.TickValue);
				this.troopDeathSounds.processQueue(troopDeathTickGap, this.TickValue);
				this.troopDeathOnFireSounds.processQueue(troopDeathTickGap, this.TickValue);
				this.horseDieSounds.processQueue(troopDeathTickGap, this.TickValue);
				this.wolfDieSounds.processQueue(troopDeathTickGap, this.TickValue);
				this.catapultDieSounds.processQueue(troopDeathTickGap, this.TickValue);
				this.infraWoodDestroyedSounds.processQueue(destroyedTickGap, this.TickValue);
				this.infraStoneSmallDestroyedSounds.processQueue(destroyedTickGap, this.TickValue);
				this.infraStoneLargeDestroyedSounds.processQueue(destroyedTickGap, this.TickValue);
				this.rockFiredSounds.processQueue(rockTickGap, this.TickValue);
				this.rockLandsSounds.processQueue(rockTickGap, this.TickValue);
				this.rockHitsSounds.processQueue(rockTickGap, this.TickValue);
				this.captainDelaySounds.processQueue(captainTickGap, this.TickValue);
				this.captainRallyCrySounds.processQueue(captainTickGap, this.TickValue);
				this.captainBattleCrySounds.processQueue(captainTickGap, this.TickValue);
				this.pitsOpenSounds.processQueue(pitsTickGap, this.TickValue);
			}
		}

		/// <summary>
		/// Each sfxGetNum method returns how many ticks are still queued for its sound. After
		/// processSoundTrackingQueue has run, that is the number of events within that category's
		/// gap.
		/// </summary>
		public int sfxGetNumArrows() { return arrowSounds.Count; }
		public int sfxGetNumMeleeLight() { return meleeLightSounds.Count; }
		public int sfxGetNumMeleeMetal() { return meleeMetalSounds.Count; }
		public int sfxGetNumInfraWood() { return infraWoodSounds.Count; }
		public int sfxGetNumInfraStone() { return infraStoneSounds.Count; }
		public int sfxGetNumOilPots() { return oilPotSounds.Count; }
		public int sfxGetNumBallistaBolts() { return ballistaBoltSounds.Count; }
		public int sfxGetNumTroopDeaths() { return troopDeathSounds.Count; }
		public int sfxGetNumHorseDeaths() { return horseDieSounds.Count; }
		public int sfxGetNumWolfDeaths() { return wolfDieSounds.Count; }
		public int sfxGetNumCatapultsDeaths() { return catapultDieSounds.Count; }
		public int sfxGetNumTroopDeathsOnFire() { return troopDeathOnFireSounds.Count; }
		public int sfxGetNumWoodDestroyed() { return infraWoodDestroyedSounds.Count; }
		public int sfxGetNumStoneSmallDestroyed() { return infraStoneSmallDestroyedSounds.Count; }
		public int sfxGetNumStoneLargeDestroyed() { return infraStoneLargeDestroyedSounds.Count; }
		public int sfxGetNumRocksFired() { return rockFiredSounds.Count; }
		public int sfxGetNumRocksLand() { return rockLandsSounds.Count; }
		public int sfxGetNumRocksHit() { return rockHitsSounds.Count; }
		public int sfxGetNumPitsOpen() { return pitsOpenSounds.Count; }
		public int sfxGetNumCaptainDelay() { return captainDelaySounds.Count; }
		public int sfxGetNumCaptainRallyCry() { return captainRallyCrySounds.Count; }
		public int sfxGetNumCaptainBattleCry() { return captainBattleCrySounds.Count; }
		
		/// <summary>
		/// When wolfCamp is set, every defender is counted as a wolf; otherwise the result is zero.
		/// </summary>
		public int sfxGetNumWolves()
		{
			if (wolfCamp)
			{
				return defenderList.Count;
			}
			return 0;
		}
		
		/// <summary>
		/// Counts defenders of element type 78 whose moving flag is true, scanning all of
		/// defenderList on each call.
		/// </summary>
		public int sfxGetNumKnights()
		{
			int counter = 0;

			foreach (BattleTroop corps in defenderList)
			{
				if (corps.elementType == 78 && corps.moving == true)
				{
					counter++;
				}
			}
			return counter;
		}		
		
		public int sfxGetTotalPeople()
		{
			return this.defenderList.Count + this.attackerList.Count;
		}
		
		/// <summary>
		/// Picks the destroyed-building queue by element type: 21, 31, 33, 39 and 40 go to the wood
		/// queue, and 13 to 15 go to the large stone queue. Type 35 queues nothing, and every other
		/// type, including unknown ones, goes to the small stone queue.
		/// </summary>
		public void buildingDestroyedSFX(int elementType)
		{
			switch (elementType)
			{
				case 21:
				case 31:
				case 33:
				case 39:
				case 40:
					this.infraWoodDestroyedSounds.Enqueue(this.TickValue);
					break;
				case 13:
				case 14:
				case 15:
					this.infraStoneLargeDestroyedSounds.Enqueue(this.TickValue);
					break;
				case 35:
					break;
				default:
					this.infraStoneSmallDestroyedSounds.Enqueue(this.TickValue);
					break;
			}
		}
		
		public long battleTreasureCastlePieceHit = -1;

		List<long> castleElementsDestroyed = new List<long>();					// buildings destroyed
		List<long> castleElementsDestroyedNOT = new List<long>();
		
		
		// combat boundary
		int attackerMinX = 118;
		/// <summary>
		/// Minimums start at 118 and the maximum at -1, just outside the 0 to 117 index range of
		/// the 118-square grids below.
		/// </summary>
		int attackerMinY = 118;
		
		int attackerMaxY = -1;
		
		int attackerInnerBoxMinX = 118;
		int attackerInnerBoxMinY = 118;
		
		int lastDefenderMinX = 118;
		int lastDefenderMinY = 118;

		// temporary per-frame set: If generateAttackerRouteMap is set to false, these sets will need
		// to be a list of all the locations of attackers / corpses. The following arrays will not need built.
		List<long> attackers_AG = new List<long>();
		
		List<System.Drawing.Point> attackerLocs_AG = new List<Point>(); // used to backtrack and update 
																		// all knight locations so they don't move into
																		// a square covered by an attacker since the end
																		// of the last refreshed square
		
		// For detEmploy
		int pillageClock = -1;
		int pillageClockMax = -1;

		int reportClock = -1;
		int reportClockMax = -1;

		// turrets
		int[] turretClocks = new int[4];
		/// <summary>
		/// Eleven groups of four values. turretCollapsedFireHeights uses the same layout, with
		/// zeros in the same slots and every other entry smaller than its counterpart here.
		/// </summary>
		int[] turretRealFireHeights = new int[]{49, 0, 0, 0, 
												67, 0, 0, 0, 
												67, 43, 0, 0, 
												66, 55, 0, 0, 
												63, 55, 0, 55,
												63, 63, 0, 55, 
												63, 63, 60, 63, 
												84, 63, 63, 63, 
												93, 83, 63, 63, 
												105, 87, 74, 87, 
												105, 87, 74, 87};
		int[] turretCollapsedFireHeights = new int[]{25, 0, 0, 0, 
													30, 0, 0, 0, 
													32, 21, 0, 0, 
													29, 27, 0, 0, 
													31, 26, 0, 26,
													30, 25, 0, 25, 
													32, 32, 29, 30,
													41, 32, 32, 32, 
													46, 32, 32, 32, 
													51, 41, 37, 41, 
													51, 41, 37, 41};
		public int[] turretArrowFrequencies = new int[]{40, 25, 30, 25, 30, 25, 30, 25, 20, 15};
		
		/// <summary>
		/// X,y offset pairs ordered by distance, 36 pairs in all. First come the 8 cells around the
		/// centre, clockwise from (0,-1), then the 16-cell ring at distance 2, then 12 cells at
		/// distance 3, three centred on each side. Scanning in order therefore reaches nearer cells
		/// first.
		/// </summary>
		int[] oilScanArea = new int[]{	0,-1,	1,-1,	1,0,	1,1,
										0,1,	-1,1,	-1,0,	-1,-1,
										0,-2,	1,-2,	2,-2,	2,-1,
										2,0,	2,1,	2,2,	1,2,
										0,2,	-1,2,	-2,2,	-2,1,
										-2,0,	-2,-1,	-2,-2,	-1,-2,
										-1,-3,	0,-3,	1,-3,	3,-1,
										3,0,	3,1,	1,3,	0,3,
										-1,3,	-3,1,	-3,0,	-3,-1};

		/// <summary>
		/// Records sound events as ticks in arrival order; Count reports how many remain after
		/// pruning.
		/// </summary>
		public class BattleSFX
		{
			public Queue<int> soundQueue = new Queue<int>();

			/// <summary>
			/// The tick is narrowed to int to match the int TickValue it is later compared with.
			/// </summary>
			public void Enqueue(long tick)
			{
				this.soundQueue.Enqueue((int)tick);
			}

			/// <summary>
			/// Drops entries from the front while entry + gap &lt; TickValue and stops at the first
			/// recent one, so it relies on ticks being enqueued in nondecreasing order. Example
			/// with gap 10, TickValue 100 and queue [85, 92, 95]: 85+10=95 is below 100, so 85 is
			/// dropped; 92+10=102 is not, so 2 remain. An entry exactly gap ticks old, such as 90,
			/// is kept.
			/// </summary>
			public void processQueue(int gap, int TickValue)
			{
				while (this.soundQueue.Count > 0)
				{
					int tempVal = this.soundQueue.Peek();
					if (tempVal + gap < TickValue)
					{
						this.soundQueue.Dequeue();
					}
					else
					{
						break;
					}
				}
			}
			
			public void Clear() { this.soundQueue.Clear(); }
			
			public int Count { get { return this.soundQueue.Count; } }
		}

		public delegate void RockChipCallback(RockMissile rock);

		/// <summary>
		/// Static, so these flags and maps are shared by every CastleCombat instance.
		/// </summary>
		static bool boundaryMapCreated = false;
		static bool boundaryMapCreatedAsForest = false;
		/// <summary>
		/// new short[118][] allocates only the 118 row references; each row stays null until
		/// assigned, and the same holds for the other jagged grids here.
		/// </summary>
		static short[][] blankBoundaryMap = new short[118][];
		static short[][] pillageBlankBoundaryMap = new short[118][];
		static bool[][] pillageLeaveTargetMap = new bool[118][];

		/// <summary>
		/// Five costs per table. The pillage-out table keeps the first two entries and raises the
		/// last three from 50, 50 and 30 to 200, 200 and 150.
		/// </summary>
		static int[] obstacleCosts = new int[] {10,-1,50,50,30};
		static int[] obstacleCostsPillageOut = new int[] {10,-1,200,200,150};
		
		long sallyForthElemID = -100000000;
		long baseSallyForthElemID = -100000000;
		/// <summary>
		/// Eleven rows of three counts. Each row adds one to a single column, cycling first,
		/// second, third, so row totals climb from 0 to 10 by one per row.
		/// </summary>
		int[] sallyForthData = new int[]{0,	0,	0,
						1,	0,	0,
						1,	1,	0,
						1,	1,	1,
						2,	1,	1,
						2,	2,	1,
						2,	2,	2,
						3,	2,	2,
						3,	3,	2,
						3,	3,	3,
						4,	3,	3};
		
		short[][] attackerRouteMap = new short[118][];
		short[][] defenderRouteMap = new short[118][];
		short[][] ADRouteMap = new short[118][];
		short[][] knightRouteMap = new short[118][];
		short[][] obstacleMap = new short[118][];
		short[][] obstacleMap_Defender = new short[118][];
		
		/// <summary>
		/// 118 × 118 × 10 = 139,240 entries each, room for ten per grid cell, with X and Y kept in
		/// parallel arrays.
		/// </summary>
		short[] nodeListX = new short[(118 * 118) * 10];
		short[] nodeListY = new short[(118 * 118) * 10];

		CombatRand combatRand = new CombatRand(123456);

		BattleFire[,] fireMap = new BattleFire[118, 118];
		List<BattleFire> fireList = new List<BattleFire>();

		/// <summary>
		/// Eight unit steps, clockwise from (0,-1) when y increases downward; index i pairs
		/// dirc8X[i] with dirc8Y[i].
		/// </summary>
		public static short[] dirc8X = new short[] { 0, 1, 1, 1, 0, -1, -1, -1 };
		public static short[] dirc8Y = new short[] { -1, -1, 0, 1, 1, 1, 0, -1 };

		/// <summary>
		/// The same eight steps reordered: the orthogonal steps (0,-1), (1,0), (0,1) and (-1,0)
		/// first, then the diagonals.
		/// </summary>
		public static short[] dirc8X_BARM = new short[] { 0, 1, 0, -1, 1, 1, -1, -1 };
		public static short[] dirc8Y_BARM = new short[] { -1, 0, 1, 0, -1, 1, 1, -1 };

		/// <summary>
		/// The left variant lists the four diagonals first, starting at (-1,-1), then the
		/// orthogonals. The right variant below also puts the diagonals first but starts from
		/// (1,-1).
		/// </summary>
		public static short[] dirc8X_BARM_left = new short[] { -1, 1, 1, -1, 0, 1, 0, -1 };
		public static short[] dirc8Y_BARM_left = new short[] { -1, -1, 1, 1, -1, 0, 1, 0 };

		public static short[] dirc8X_BARM_right = new short[] { 1, 1, -1, -1, 1, 0, -1, 0 };
		public static short[] dirc8Y_BARM_right = new short[] { -1, 1, 1, -1, 0, 1, 0, -1 };
		
		/// <summary>
		/// Sixteen offsets covering every cell at Chebyshev distance 2, read paired with
		/// dircWide16Y by index. The four straight two-step moves come first, then the remaining
		/// twelve clockwise from (1,-2).
		/// </summary>
		public static int[] dircWide16X = new int[]
		{
			0,
			2,
			0,
			-2,
			1,
			2,
			2,
			2,
			2,
			1,
			-1,
			-2,
			-2,
			-2,
			-2,
			-1
		};

		public static int[] dircWide16Y = new int[]
		{
			-2,
			0,
			2,
			0,
			-2,
			-2,
			-1,
			1,
			2,
			2,
			2,
			2,
			1,
			-1,
			-2,
			-2
		};

		public class DefenderComparer : IComparer<BattleTroop>
		{
			/// <summary>
			/// The parameters are named in reverse, so for Compare(a, b), y is a and x is b. Nulls
			/// sort after all troops. Troops sort in ascending order of score, which is the squared
			/// x offset from 59 minus the squared y offset, then by xPos, then by yPos. Example:
			/// (62,60) scores 9-1=8 and (59,63) scores 0-16=-16, so (59,63) comes first.
			/// </summary>
			public int Compare(BattleTroop y, BattleTroop x)
			{
				if (x == null)
				{
					if (y == null)
					{
						return 0;
					}
					return -1;
				}
				if (y == null)
				{
					return 1;
				}
				int xScore = ((x.xPos-59) * (x.xPos-59)) - ((x.yPos-59) * (x.yPos-59));
				int yScore = ((y.xPos-59) * (y.xPos-59)) - ((y.yPos-59) * (y.yPos-59));
				if (xScore < yScore)
				{
					return 1;
				}
				else if (xScore > yScore)
				{
					return -1;
				}
				else
				{
					if (x.xPos < y.xPos)
					{
						return 1;
					}
					else if (x.xPos > y.xPos)
					{
						return -1;
					}
					else
					{
						if (x.yPos < y.yPos)
						{
							return 1;
						}
						else if (x.yPos > y.yPos)
						{
							return -1;
						}
					}
				}
				return 0;
			}

		}

		/// <summary>
		/// Gives buildings the same ordering as DefenderComparer: nulls last, then ascending score,
		/// xPos and yPos.
		/// </summary>
		public class BuildingComparer : IComparer<BattleBuilding>
		{
			public int Compare(BattleBuilding y, BattleBuilding x)
			{
				if (x == null)
				{
					if (y == null)
					{
						return 0;
					}
					return -1;
				}
				if (y == null)
				{
					return 1;
				}
				int xScore = ((x.xPos-59) * (x.xPos-59)) - ((x.yPos-59) * (x.yPos-59));
				int yScore = ((y.xPos-59) * (y.xPos-59)) - ((y.yPos-59) * (y.yPos-59));
				if (xScore < yScore)
				{
					return 1;
				}
				else if (xScore > yScore)
				{
					return -1;
				}
				else
				{
					if (x.xPos < y.xPos)
					{
						return 1;
					}
					else if (x.xPos > y.xPos)
					{
						return -1;
					}
					else
					{
						if (x.yPos < y.yPos)
						{
							return 1;
						}
						else if (x.yPos > y.yPos)
						{
							return -1;
						}
					}
				}

				return 0;
			}

		}

		DefenderComparer defenderComparer = new DefenderComparer();
		BuildingComparer buildingComparer = new BuildingComparer();

		List<tempCatapultData> cataTargData = new List<tempCatapultData>();
		
		List<CastleElement> combinedElementList = new List<CastleElement>();
		List<CastleElement> combinedElementListCached = new List<CastleElement>();

		int lastTickRebuild = -1000;
		int lastTickKnightRebuild = -1000;
		int lastNumCatapults = -1000;
		
		List<long> bombardTargetsHit = new List<long>();

		private class BombardTarget
		{
			public BattleTroop troop;
			public int dist;
		}

		/// <summary>
		/// Orders targets by ascending dist, breaking ties by xPos and then yPos so that equal
		/// distances still sort in a fixed order.
		/// </summary>
		private static int compareBombardTargets(BombardTarget p1, BombardTarget p2)
		{
			if (p1.dist != p2.dist)
			{
				return p1.dist.CompareTo(p2.dist);
			}
			if (p1.troop.xPos != p2.troop.xPos)
			{
				return p1.troop.xPos.CompareTo(p2.troop.xPos);
			}
			return p1.troop.yPos.CompareTo(p2.troop.yPos);
		}
	}
}
