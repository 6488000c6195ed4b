/*
 * Serializable contest leaderboard row whose constructor fills rank, name, score, user and house,
 * replacing the placeholder Name default.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class ContestEntry
	{
		public int Rank;
		public string Name = "Test Name";
		public int Score;
		public int UserID;
		public int HouseID;

		public ContestEntry( int rank, string name, int score, int userID, int house )
		{
			this.Rank = rank;
			this.Name = name;
			this.Score = score;
			this.UserID = userID;
			this.HouseID = house;
		}
	}
}
