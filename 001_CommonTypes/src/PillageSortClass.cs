/*
 * Pairs a troop with a distance for ranking pillage candidates.
 */
using CommonTypes;

namespace CommonTypes
{
    public partial class CastleCombat
    {
	internal class PillageSortClass
	{
		public BattleTroop troop;
		public int dist;

		/// <summary>
		/// Returns false only when a troop is set and testDist is not shorter than dist.
		/// </summary>
		public bool test(int testDist)
		{
			if (testDist >= this.dist && (troop != null))
			{
				return false;
			}

			return true;
		}
	}
    }
}
