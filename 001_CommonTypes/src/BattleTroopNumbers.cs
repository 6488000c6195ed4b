/*
 * Counts of each unit type on the defending and attacking sides of a battle; only the attacking
 * side has a catapult count.
 */
namespace CommonTypes
{
	public class BattleTroopNumbers
	{
		public int numDefendingPeasants;
		public int numDefendingArchers;
		public int numDefendingPikemen;
		public int numDefendingSwordsmen;
		public int numDefendingCaptains;
		
		public int numAttackingPeasants;
		public int numAttackingArchers;
		public int numAttackingPikemen;
		public int numAttackingSwordsmen;
		public int numAttackingCatapults;
		public int numAttackingCaptains;
	}
}
