using System;
using System.Collections.Generic;

namespace CommonTypes
{
	/// <summary>
	/// Returns the player's profile and standing for a village. villageID and userID start at -1 so
	/// an unfilled reply can be told apart.
	/// </summary>
	[Serializable]
	public class RetrieveVillageUserInfo_ReturnType:Common_ReturnData
	{
		// these, seemingly redundant is from changes made, redunancy has NOT been removed
		// so that older clients don't cause any problems
		public int userRank;
		public int numVillages;
		public int numQuests;
		public int points;
		public int standing;
		public bool admin;
		public bool moderator;
		
		public int numVillageBuildings;
		
		public int villageID=-1;
		public int userID=-1;
		public string userName="";
		
		public int factionID=-1;
		
		public int plagueLevel=-1;
		public int mapType=-1;
		
		// this will be a gold value for gold regions
		public double userGold=-1;
		public double userHonour=-1;
		/// <summary>
		/// These dates default to DateTime.MinValue, which means no such date is set.
		/// </summary>
		public DateTime interdictionDate=DateTime.MinValue;
		public DateTime peaceTime=DateTime.MinValue;
		public DateTime excommunicationTime=DateTime.MinValue;
		/// <summary>
		/// Leave this name as it stands, because older clients read the field by name.
		/// </summary>
		public string stuff="";
		public List<int> villages;
		public List<int> achievements;
		public List<int> completedQuests;
		
		public bool vacationMode;
		public AvatarData avatarData;
	}
}
