/*
 * Battle state of a castle building: animation, pit and visibility flags, turret facing and clock.
 * Equality compares elementID only.
 */
namespace CommonTypes
{
	public class BattleBuilding : CastleElement
	{
		public bool animating;
		public bool openPit;

		public bool visible;

		public int animFrame;
		public int animClock;

		public int facing;
		public int turretClock = 1;

		public long endingTick;

		public override bool Equals(object obj)
		{
			BattleBuilding battleBuilding = obj as BattleBuilding;
			return (battleBuilding != null && this.elementID == battleBuilding.elementID);
		}

	}
}
