/*
 * Serializable record of a premium card with its expiry and advert flag, plus parallel arrays of
 * cards and their expiry times.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class CardData
	{
		public int premiumCard = 0;
		public bool premiumAdvertNeeded = false;
		public DateTime premiumCardExpiry = DateTime.MinValue;

		public int[] cards = new int[0];
		public DateTime[] cardsExpiry = new DateTime[0];
	}
}
