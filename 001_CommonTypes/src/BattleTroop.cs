/*
 * Runtime state of one unit in a castle battle: its side, movement and route progress, facing,
 * current attack and animation, arrow involvement, captain timers and pit status. Equality
 * compares elementID only, so two instances for the same element match.
 */
using System.Drawing;


namespace CommonTypes
{
	public class BattleTroop : CastleElement
	{
		public bool defender = true;
		public bool listRemoved;
		public bool dying;
		public bool moving;
		public int blockClock = 10000;


		public int moveTime;
		public int moveTimeDelay;
		public int moveMaxTime;

		public int otherX;
		public int otherY;

		public int homeX = -1;
		public int homeY = -1;

		public int facing;
		public int targetFacing;

		public int facingClock;

		public bool attackingIntrastructure;
		public bool attackingMoat;
		public bool attackingEnemy;


		public bool dyingArrowAttack;

		public int blockedClock;

		public bool returningHome;
		public long knightTarget = -1;

		public bool dyingOnFire;


		public bool pouring;

		public bool firingRock;

		public bool shootingArrow;
		public BattleArrow arrow;
		public int arrowTilt;

		public int animFrame;
		public int animClock;
		public int walkAnimOffset;

		public bool hitByArrow;

		public bool moved;

		public bool aggressiveDefending;

		public bool tunnellor;

		public int numArrowsTargettedAt;

		public int routeStep;
		public Point[] route;



		//-----------
		// Captains
		//-----------
		public bool pillageCarry;

		public int captainsTimerTicks;

		//----------------
		// Captains rage damage fx
		public int captainsBonusDamageClock;

		//----------
		//captain's healing
		public int captainsHealAnimClock;

		public RouteCoord[] currentRoute;
		public int currentRouteLocation;


		/// <summary>
		/// Returns (moveMaxTime+1 - moveTime)/(moveMaxTime+1); the +1 prevents division by zero
		/// when moveMaxTime is 0. With moveMaxTime 9, a moveTime of 10 gives 0, 5 gives 0.6 and 0
		/// gives 1.
		/// </summary>
		public float getMoveRatio()
		{
			float n = this.moveTime;
			float d = this.moveMaxTime + 1;
			return (d - n) / d;
		}

		public override bool Equals(object obj)
		{
			BattleTroop battleTroop = obj as BattleTroop;
			return (battleTroop != null && this.elementID == battleTroop.elementID);
		}

		public bool onPit;
		public int onPitClock;

	}
}
