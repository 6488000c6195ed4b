/*
 * Describes a rock fired in combat: its start and target cells, flight speeds, height, distance
 * covered, firing delay and a seven-slot trail. Equality depends only on ID.
 */
using System.Drawing;

namespace CommonTypes
{
	public class RockTrailItem
	{
		public PointF pos;
		public int height;
		public bool visible;
	}

	public class RockMissile
	{
		public int ID;
		public double journeyLength;
		public double hVelocity;
		public double vVelocity;
		
		public int startX, startY, targX, targY;
		public double height;
		public double distTravelled;
		
		public int firingDelay = 42;
		
		public bool isFromVolley = false;
		public bool damageUnits = true;
		public bool bombard = false;

		public RockTrailItem[] trail = new RockTrailItem[7];
		
		public override bool Equals(object obj)
		{
			RockMissile other = obj as RockMissile;

			return (other != null && this.ID == other.ID);
		}
	}
}
