/*
 * Holds a user's premium card and five card slots with their event IDs, plus a single card
 * instance with an expiry time.
 */
using System;

namespace CommonTypes
{
	public class TEMPCardData
	{
		public int premiumCard = 0;
		public int userID = -1;
		public long premiumCardEventID = -1;

		public int[] cards = new int[5];
		public long[] eventID = new long[5];
	}

	public class CardInstance
	{
		public int card;
		public long CardID = -1;
		public long EventID = -1;
		public DateTime expiryTime = DateTime.MinValue;
		public int userID = -1;
	}
}
