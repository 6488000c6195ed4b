/*
 * Position, animation and loop state of one fire burning during a battle.
 */
namespace CommonTypes
{
	public class BattleFire
	{
		public int xPos;
		public int yPos;

		public int state;
		public int maxLoops;

		public int animClock;
		public int animFrame;
		public int randValue;
	}
}
