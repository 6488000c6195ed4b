/*
 * Describes one projectile in a castle battle. initArrow clamps the target onto the map, sets the
 * flight length and 16-way facing, rebuilds the trail and picks damage from the map cell the arrow
 * lands on. Two arrows are equal when their IDs match.
 */
using System;

using CommonTypes;


namespace CommonTypes
{
	public class BattleArrow
	{
		public int ID;

		public int startX = -1;
		public int startY = -1;
		public int targetX = -1;
		public int targetY = -1;

		public BattleTroop arrowTargetTroop;

		public int travelledDist;
		public int fullDist;

		public float damageToDo;

		public int gfxDirc;
		public int tilt;
		public int tiltHigh;

		public int firingDelay;


		public bool turretArrow;
		
		public bool defender;

		public bool bolt;

		public bool bombard;

		public int turretFullHeight;
		public int turrentCollapsedHeight;

		/// <summary>
		/// Aims at the target troop's current position; with no target troop the arrow is left
		/// unchanged.
		/// </summary>
		public void initArrow(CastleCombat castleCombat)
		{
			if (arrowTargetTroop != null)
			{
				this.initArrow(castleCombat, arrowTargetTroop.xPos, arrowTargetTroop.yPos);
			}
		}
		
		public void initArrow(CastleCombat castleCombat, int xPos, int yPos)
		{
			// Clamping to 0..117 keeps the castleLayout.map lookup below in range.
			if (xPos < 0)
			{
				xPos = 0;
			}
			else if (xPos > 117)
			{
				xPos = 117;
			}

			if (yPos < 0)
			{
				yPos = 0;
			}
			else if (yPos > 117)
			{
				yPos = 117;
			}
			
			this.targetX = xPos;
			this.targetY = yPos;
			
			this.travelledDist = 0;
			this.firingDelay = 0;

			// The square root is truncated before scaling by 8: start (0,0) to target (3,4) gives
			// 5*8 = 40, while (0,0) to (1,1) gives 1*8 = 8.
			this.fullDist = (int)Math.Sqrt((this.startX - this.targetX)*(this.startX - this.targetX)
				                              +  (this.startY - this.targetY)*(this.startY - this.targetY)) * 8;

			this.gfxDirc = castleCombat.get_16_facing(startX, startY, targetX, targetY);

		   this.tilt = -1;
		   this.tiltHigh = -1;
		   
			// Trail items are recreated only when sound tracking is off and the arrow has a target
			// troop.
			if (!castleCombat.soundTracking)
			{
			   if (this.arrowTargetTroop != null)
			   {
				    for (int t=0; t<this.trail.Length; t++)
				    {
					    this.trail[t] = new ArrowTrailItem();
				    }
			   }
			}

			
			// Map cells 11-14 take tower damage and cells 21 and 34 take wall damage; for defender
			// arrows both are scaled by the defender's defences research level.
			switch (castleCombat.castleLayout.map[this.targetX, this.targetY])
			{
				case 11: 
				case 12:
				case 13:
				case 14:
					damageToDo = castleCombat.worldData.Castle_ArcherArrow_DamageAgainstTower;
					
					if (defender)
					{
						damageToDo *= ResearchData.defencesResearch[castleCombat.defenderResearchData.defences];
					}
					break;

				case 21:
				case 34:
					damageToDo = castleCombat.worldData.Castle_ArcherArrow_DamageAgainstWall;
					
					if (defender)
					{
						damageToDo *= ResearchData.defencesResearch[castleCombat.defenderResearchData.defences];
					}
					break;

				default:
					damageToDo = castleCombat.worldData.Castle_ArcherArrow_DamageDefault;
					break;
			}



			// A bolt always deals 10000, overriding whatever the map cell chose.
			if (bolt)
			{
				damageToDo = 10000;
			}
		}


		/// <summary>
		/// Seven slots, which stay null until initArrow fills them.
		/// </summary>
		public ArrowTrailItem[] trail = new ArrowTrailItem[7];

		public override bool Equals(object obj)
		{
			BattleArrow battleArrow = obj as BattleArrow;
			return (battleArrow != null && this.ID == battleArrow.ID);
		}
	}
}
