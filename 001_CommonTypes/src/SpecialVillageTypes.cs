namespace CommonTypes
{
	/// <summary>
	/// This class exists to provide quick access to a range of constants used
	/// to define special village types
	/// </summary>
	public class SpecialVillageTypes
	{
		public const int NOT_SPECIAL = 0;
		public const int NORMAL = 1;
		public const int FINISHED = 2;
			
		public const int BANDIT_CAMP = 3;
		public const int BANDIT_CAMP_DESTROYED = 4;

		public const int WOLF_CAMP = 5;
		public const int WOLF_CAMP_DESTROYED = 6;

		public const int AI_RAT_CASTLE = 7;
		public const int AI_RAT_CASTLE_DESTROYED = 8;

		public const int AI_SNAKE_CASTLE = 9;
		public const int AI_SNAKE_CASTLE_DESTROYED = 10;

		public const int AI_PIG_CASTLE = 11;
		public const int AI_PIG_CASTLE_DESTROYED = 12;

		public const int AI_WOLF_CASTLE = 13;
		public const int AI_WOLF_CASTLE_DESTROYED = 14;

		public const int AI_SMALL_PALADIN_CASTLE = 15;
		public const int AI_SMALL_PALADIN_CASTLE_DESTROYED = 16;

		public const int AI_MEDIUM_PALADIN_CASTLE = 17;
		public const int AI_MEDIUM_PALADIN_CASTLE_DESTROYED = 18;


		public const int ENEMY_CAMP_INVISIBLE = 20;
		public const int ENEMY_CAMP_VISIBLE = 21;

		public const int INVASION_MARKER = 30;	// dummy village in parish used as the trigger for invasions

		public const int TREASURE_CASTLE_DESTROYED = 40;
		public const int TREASURE_CASTLE_01 = 41;
		public const int TREASURE_CASTLE_END = 90;

		public const int RESOURCE_PILE_UNKNOWN = 100;

		// These ids are entirely controlled by the resource type enum
		
		public const int RESOURCE_PILE_END = 199;

		public const int ROYAL_TOWER_00 = 200;
		public const int ROYAL_TOWER_01 = 201;
		public const int ROYAL_TOWER_02 = 202;
		public const int ROYAL_TOWER_03 = 203;
		public const int ROYAL_TOWER_04 = 204;
		public const int ROYAL_TOWER_05 = 205;
		public const int ROYAL_TOWER_06 = 206;
		public const int ROYAL_TOWER_07 = 207;
		public const int ROYAL_TOWER_08 = 208;
		public const int ROYAL_TOWER_09 = 209;
		public const int ROYAL_TOWER_10 = 210;
		public const int ROYAL_TOWER_11 = 211;
		public const int ROYAL_TOWER_12 = 212;
		public const int ROYAL_TOWER_13 = 213;
		public const int ROYAL_TOWER_14 = 214;
		public const int ROYAL_TOWER_15 = 215;
		public const int ROYAL_TOWER_16 = 216;
		public const int ROYAL_TOWER_17 = 217;
		public const int ROYAL_TOWER_18 = 218;
		public const int ROYAL_TOWER_19 = 219;
		public const int ROYAL_TOWER_20 = 220;

		public const int FINISHED_RAZE = -1;

		public static bool IS_RESOURCE_STASH(int type)
		{
			if( type >= RESOURCE_PILE_UNKNOWN && type <= RESOURCE_PILE_END )
			{
				return true;
			}
			return false;
		}

		public static bool IS_TREASURE_CASTLE(int type)
		{
			if( type >= TREASURE_CASTLE_01 && type <= TREASURE_CASTLE_END)
			{
				return true;
			}
			return false;
		}

		public static bool IS_ROYAL_TOWER(int type)
		{
			if( type >= ROYAL_TOWER_00 && type <= ROYAL_TOWER_20 )
			{
				return true;
			}
			return false;
		}

#if !SILVERLIGHT
		public static string getName(int type, string langID)
		{
			string name = SK.Text("GENERIC_Unknown", "Unknown"); 
		
			switch (type)
			{
				case BANDIT_CAMP:
					name = SK.Text("GENERIC_Bandit_Camp", "Bandit Camp");
					break;

				case BANDIT_CAMP_DESTROYED:
					name = SK.Text("CommonDataTypes_Destroyed_Bandit_Camp", "Destroyed Bandit Camp");
					break;

				case WOLF_CAMP:
					name = SK.Text("GENERIC_Wolf_Camp", "Wolf Lair");
					break;

				case WOLF_CAMP_DESTROYED:
					name = SK.Text("CommonDataTypes_Destroyed_Wolf_Lair", "Destroyed Wolf Lair");
					break;

				case AI_RAT_CASTLE:
					name = SK.Text("GENERIC_Rats_Castle", "Rat's Castle");
					break;

				case AI_RAT_CASTLE_DESTROYED:
					name = SK.Text("CommonDataTypes_Destroyed_Rats_Castle", "Destroyed Rat's Castle");
					break;        
            
				case AI_SNAKE_CASTLE:
					name = SK.Text("GENERIC_Snakes_Castle", "Snake's Castle");
					break;

				case AI_SNAKE_CASTLE_DESTROYED:
					name = SK.Text("CommonDataTypes_Destroyed_Snakes_Castle", "Destroyed Snake's Castle");
					break;    
                
				case AI_PIG_CASTLE:
					name = SK.Text("GENERIC_Pigs_Castle", "Pig's Castle");
					break;

				case AI_PIG_CASTLE_DESTROYED:
					name = SK.Text("CommonDataTypes_Destroyed_Pigs_Castle", "Destroyed Pig's Castle");
					break;                    
                
				case AI_WOLF_CASTLE:
					name = SK.Text("GENERIC_Wolfs_Castle", "Wolf's Castle");
					break;

				case AI_WOLF_CASTLE_DESTROYED:
					name = SK.Text("CommonDataTypes_Detroyed_Wolfs_Castle", "Destroyed Wolf's Castle");
					break;  

				case AI_SMALL_PALADIN_CASTLE:
					name = SK.Text("GENERIC_Paladin_Castle", "Paladin's Castle");
					break;

				case AI_SMALL_PALADIN_CASTLE_DESTROYED:
					name = SK.Text("CommonDataTypes_Destroyed_Paladin_Castle", "Destroyed Paladin's Castle");
					break;  

				case AI_MEDIUM_PALADIN_CASTLE:
					name = SK.Text("GENERIC_Paladin_Castle", "Paladin's Castle");
					break;

				case AI_MEDIUM_PALADIN_CASTLE_DESTROYED:
					name = SK.Text("CommonDataTypes_Destroyed_Paladin_Castle", "Destroyed Paladin's Castle");
					break;  

				case ENEMY_CAMP_VISIBLE:
				case ENEMY_CAMP_INVISIBLE:
					name = SK.Text("CommonDataTypes_Enemy_Siege_Camp", "Enemy Siege Camp");
					break;

				case SpecialVillageTypes.RESOURCE_PILE_UNKNOWN:
					name = SK.Text("CommonDataTypes_Resource_Stash", "A Resource Stash");
					break;

				case 100 + (int)ResourceTypes.WOOD: 
					name = SK.Text("CommonDataTypes_Stash_Wood", "A Wood Stash");
					break;

				case 100 + (int)ResourceTypes.STONE: 
					name = SK.Text("CommonDataTypes_Stash_Stone", "A Stone Stash");
					break;

				case 100 + (int)ResourceTypes.IRON: 
					name = SK.Text("CommonDataTypes_Stash_Iron", "An Iron Stash");
					break;

				case 100 + (int)ResourceTypes.PITCH: 
					name = SK.Text("CommonDataTypes_Stash_Pitch", "A Pitch Stash");
					break;

				case 100 + (int)ResourceTypes.APPLES: 
					name = SK.Text("CommonDataTypes_Stash_Apple", "An Apples Stash");
					break;

				case 100 + (int)ResourceTypes.BREAD: 
					name = SK.Text("CommonDataTypes_Stash_Bread", "A Bread Stash");
					break;

				case 100 + (int)ResourceTypes.MEAT: 
					name = SK.Text("CommonDataTypes_Stash_Meat", "A Meat Stash");
					break;

				case 100 + (int)ResourceTypes.CHEESE: 
					name = SK.Text("CommonDataTypes_Stash_Cheese", "A Cheese Stash");
					break;

				case 100 + (int)ResourceTypes.FISH: 
					name = SK.Text("CommonDataTypes_Stash_Fish", "A Fish Stash");
					break;

				case 100 + (int)ResourceTypes.VEG: 
					name = SK.Text("CommonDataTypes_Stash_Veg", "A Veg Stash");
					break;

				case 100 + (int)ResourceTypes.ALE: 
					name = SK.Text("CommonDataTypes_Stash_Ale", "An Ale Stash");
					break;

				case 100 + (int)ResourceTypes.FURNITURE: 
					name = SK.Text("CommonDataTypes_Stash_Furniture", "A Furniture Stash");
					break;

				case 100 + (int)ResourceTypes.CLOTHES: 
					name = SK.Text("CommonDataTypes_Stash_Clothes", "A Clothes Stash");
					break;

				case 100 + (int)ResourceTypes.WINE: 
					name = SK.Text("CommonDataTypes_Stash_Wine", "A Wine Stash");
					break;

				case 100 + (int)ResourceTypes.SALT: 
					name = SK.Text("CommonDataTypes_Stash_Salt", "A Salt Stash");
					break;

				case 100 + (int)ResourceTypes.SPICE: 
					name = SK.Text("CommonDataTypes_Stash_Spice", "A Spice Stash");
					break;

				case 100 + (int)ResourceTypes.SILK: 
					name = SK.Text("CommonDataTypes_Stash_Silk", "A Silk Stash");
					break;

				case 100 + (int)ResourceTypes.TOOLS: 
					name = SK.Text("CommonDataTypes_Stash_Metalware", "A Metalware Stash");
					break;

				case 100 + (int)ResourceTypes.VENISON: 
					name = SK.Text("CommonDataTypes_Stash_Venison", "A Venison Stash");
					break;

				case 100 + (int)ResourceTypes.BOWS: 
					name = SK.Text("CommonDataTypes_Stash_Bows", "A Bow Stash");
					break;

				case 100 + (int)ResourceTypes.PIKES: 
					name = SK.Text("CommonDataTypes_Stash_Pikes", "A Pike Stash");
					break;

				case 100 + (int)ResourceTypes.SWORDS: 
					name = SK.Text("CommonDataTypes_Stash_Swords", "A Sword Stash");
					break;

				case 100 + (int)ResourceTypes.ARMOUR: 
					name = SK.Text("CommonDataTypes_Stash_Armour", "An Armour Stash");
					break;

				case 100 + (int)ResourceTypes.CATAPULT: 
					name = SK.Text("CommonDataTypes_Stash_Catapults", "A Catapult Stash");
					break;

				case ROYAL_TOWER_00:
					name = SK.Text("CommonDataTypes_Royal_Tower", "Royal Tower");

					break;

				case ROYAL_TOWER_01:
					name = SK.Text("CommonDataTypes_Royal_Tower_01", "Royal Tower House 1");
					break;

				case ROYAL_TOWER_02:
					name = SK.Text("CommonDataTypes_Royal_Tower_02", "Royal Tower House 2");
					break;

				case ROYAL_TOWER_03:
					name = SK.Text("CommonDataTypes_Royal_Tower_03", "Royal Tower House 3");
					break;

				case ROYAL_TOWER_04:
					name = SK.Text("CommonDataTypes_Royal_Tower_04", "Royal Tower House 4");
					break;

				case ROYAL_TOWER_05:
					name = SK.Text("CommonDataTypes_Royal_Tower_05", "Royal Tower House 5");
					break;

				case ROYAL_TOWER_06:
					name = SK.Text("CommonDataTypes_Royal_Tower_06", "Royal Tower House 6");
					break;

				case ROYAL_TOWER_07:
					name = SK.Text("CommonDataTypes_Royal_Tower_07", "Royal Tower House 7");
					break;

				case ROYAL_TOWER_08:
					name = SK.Text("CommonDataTypes_Royal_Tower_08", "Royal Tower House 8");
					break;

				case ROYAL_TOWER_09:
					name = SK.Text("CommonDataTypes_Royal_Tower_09", "Royal Tower House 9");
					break;

				case ROYAL_TOWER_10:
					name = SK.Text("CommonDataTypes_Royal_Tower_10", "Royal Tower House 10");
					break;

				case ROYAL_TOWER_11:
					name = SK.Text("CommonDataTypes_Royal_Tower_11", "Royal Tower House 11");
					break;

				case ROYAL_TOWER_12:
					name = SK.Text("CommonDataTypes_Royal_Tower_12", "Royal Tower House 12");
					break;

				case ROYAL_TOWER_13:
					name = SK.Text("CommonDataTypes_Royal_Tower_13", "Royal Tower House 13");
					break;

				case ROYAL_TOWER_14:
					name = SK.Text("CommonDataTypes_Royal_Tower_14", "Royal Tower House 14");
					break;

				case ROYAL_TOWER_15:
					name = SK.Text("CommonDataTypes_Royal_Tower_15", "Royal Tower House 15");
					break;

				case ROYAL_TOWER_16:
					name = SK.Text("CommonDataTypes_Royal_Tower_16", "Royal Tower House 16");
					break;

				case ROYAL_TOWER_17:
					name = SK.Text("CommonDataTypes_Royal_Tower_17", "Royal Tower House 17");
					break;

				case ROYAL_TOWER_18:
					name = SK.Text("CommonDataTypes_Royal_Tower_18", "Royal Tower House 18");
					break;

				case ROYAL_TOWER_19:
					name = SK.Text("CommonDataTypes_Royal_Tower_19", "Royal Tower House 19");
					break;

				case ROYAL_TOWER_20:
					name = SK.Text("CommonDataTypes_Royal_Tower_20", "Royal Tower House 20");
					break;

				case TREASURE_CASTLE_DESTROYED:
					name = SK.Text("CommonDataTypes_Destroyed_Treasure_Castle", "Destroyed Treasure Castle");
					break;

				case TREASURE_CASTLE_01:
				case 42:
				case 43:
				case 44:
				case 45:
				case 46:
				case 47:
				case 48:
				case 49:
				case 50:
				case 51:
				case 52:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
				case 58:
				case 59:
				case 60:
				case 61:
				case 62:
				case 63:
				case 64:
				case 65:
				case 66:
				case 67:
				case 68:
				case 69:
				case 70:
				case 71:
				case 72:
				case 73:
				case 74:
				case 75:
				case 76:
				case 77:
				case 78:
				case 79:
				case 80:
				case 81:
				case 82:
				case 83:
				case 84:
				case 85:
				case 86:
				case 87:
				case 88:
				case 89:
				case TREASURE_CASTLE_END:
					if( langID == "ru" ) 
					{
						name = SK.Text("GENERIC_Treasure_Castle", "Treasure Castle") + " ур. " + (type - TREASURE_CASTLE_01 +1);
					}
					else
					{
						name = SK.Text("GENERIC_Treasure_Castle", "Treasure Castle") + " " + SK.Text("GENERIC_TREASURE_CASTLE_LEVEL", "Level") + " : " + (type - TREASURE_CASTLE_01 +1);
					}
					break;
			}

			return name;
		}
#endif
	}
}
