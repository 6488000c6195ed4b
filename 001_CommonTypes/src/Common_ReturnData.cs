/*
 * Declares serializable data-transfer classes for general results, mail, villages and world news,
 * made of public fields with starting values. Common_ReturnData is the shared result shape: a
 * success flag, an error code that starts as UNKNOWN_FAILURE and becomes OK through
 * SetAsSucceeded, and one byte whose low six bits hold notification flags behind boolean
 * properties. Apart from MailThreadItem.ToString, the other classes hold no logic beyond field
 * initializers. Many of those initializers use -1, empty strings or DateTime.MinValue instead of
 * the type default. Some classes nest others, as ArmyReturnData holds an ArmyLootData and
 * VillageResourceAndStatsReturnData holds PopEventData entries.
 */
using System;

using ErrorCodes;

namespace CommonTypes
{
	#region General
	
	/// <summary>
	/// [Serializable] lets the runtime serializer write every field, the private m_success
	/// included, so any field added here becomes part of the serialized form.
	/// </summary>
	[Serializable]
	public class Common_ReturnData
	{
		#region Private Properties 

		/// <summary>
		/// Within this class it is read and written only through Success, SetAsSucceeded and
		/// SetAsFailed.
		/// </summary>
		private	bool m_success;
		/// <summary>
		/// A result that is never marked reports UNKNOWN_FAILURE. Within this class only
		/// SetAsSucceeded changes this field, and it sets OK.
		/// </summary>
		public	ErrorCode m_errorCode = ErrorCode.UNKNOWN_FAILURE;
		/// <summary>
		/// Bit set behind the six notification properties: 0x01 NewReports, 0x02 NewMail, 0x04
		/// FlushCache, 0x08 NewPoliticsForumPost, 0x10 NewIngameMessage and 0x20 NoVillages. Bits
		/// 0x40 and 0x80 have no property. Assigning m_flags directly replaces all of these flags
		/// at once.
		/// </summary>
		public byte m_flags;
		public int m_errorID;
		#endregion Private Properties

		#region Public Properties
		/// <summary>
		/// Wraps m_success only. Unlike SetAsSucceeded, setting it to true leaves m_errorCode
		/// alone, so Success can read true while the code is still UNKNOWN_FAILURE.
		/// </summary>
		public bool Success
		{
			get 
			{
				return this.m_success;
			}
			set 
			{
				this.m_success = value;
			}
		}

		public bool NewReports
		{
			// A single-bit test: with m_flags at 0x03 (reports and mail), 0x03 & 0x01 = 0x01, so
			// the getter returns true.
			get { return (this.m_flags & 0x01) == 0x01; }
			set
			{
				if(value)
				{
					this.m_flags |= 0x01;
				}
				else
				{
					// 0xFF - 0x01 = 0xFE, a mask with every bit set except the lowest, so the AND
					// clears only the reports bit and keeps the other flags.
					this.m_flags &= (0xFF - 0x01);
				}
			}
		}

		public bool NewMail
		{
			// Follows the same pattern on bit 0x02. Each property touches only its own bit, so the
			// setters can run in any order without disturbing each other.
			get { return (this.m_flags & 0x02) == 0x02; }
			set
			{
				if(value)
				{
					this.m_flags |= 0x02;
				}
				else
				{
					// 0xFF - 0x02 = 0xFD; for example, m_flags 0x07 & 0xFD gives 0x05, which drops
					// only the mail bit.
					this.m_flags &= (0xFF - 0x02);
				}
			}
		}

		public bool FlushCache
		{
			// Tests bit 0x04 and is independent of the success flag and the error code.
			get { return (this.m_flags & 0x4) == 0x4; }
			set
			{
				if(value)
				{
					// OR sets the bit and can be repeated: setting true a second time leaves
					// m_flags unchanged.
					this.m_flags |= 0x4;
				}
				else
				{
					this.m_flags &= (0xFF - 0x4);
				}
			}
		}

		public bool NewPoliticsForumPost
		{
			// Tests bit 0x08.
			get { return (this.m_flags & 0x8) == 0x8; }
			set
			{
				if(value)
				{
					this.m_flags |= 0x8;
				}
				else
				{
					this.m_flags &= (0xFF - 0x8);
				}
			}
		}

		public bool NewIngameMessage
		{
			// Tests bit 0x10.
			get { return (this.m_flags & 0x10) == 0x10; }
			set
			{
				if(value)
				{
					this.m_flags |= 0x10;
				}
				else
				{
					this.m_flags &= (0xFF - 0x10);
				}
			}
		}

		public bool NoVillages
		{
			// Tests bit 0x20, the highest flag bit in use.
			get { return (this.m_flags & 0x20) == 0x20; }
			set
			{
				if(value)
				{
					this.m_flags |= 0x20;
				}
				else
				{
					// 0xFF - 0x20 = 0xDF, so clearing NoVillages leaves the five lower flag bits
					// as they were.
					this.m_flags &= (0xFF - 0x20);
				}
			}
		}
		#endregion Public Properties

		/// <summary>
		/// Marks success and overwrites m_errorCode with OK in one call. The notification flags in
		/// m_flags are left as they were.
		/// </summary>
		public void SetAsSucceeded()
		{
			this.m_success = true;
            this.m_errorCode = ErrorCode.OK;
		}

		/// <summary>
		/// Clears m_success only. m_errorCode keeps whatever it held: UNKNOWN_FAILURE unless a
		/// caller assigned another code to the public field.
		/// </summary>
		public void SetAsFailed()
		{
			this.m_success = false;
		}
	}

    [Serializable]
    public class LoginLeaderData
    {
        /// <summary>
        /// ID starts at -1 and name at an empty string, so an entry never filled in differs from
        /// one with ID 0 and a null name.
        /// </summary>
        public int ID=-1;
        public string name="";
        public int points;
        public int count;
    }

    [Serializable]
    public class LoginLeadersInfo
    {
        /// <summary>
        /// Has no initializer, so it stays null until assigned.
        /// </summary>
        public ParishFlagLoginLeaderboardInfo[] parishFlagLeaderboard;
        /// <summary>
        /// The house ID starts at -1 and the time left at TimeSpan.Zero until they are filled.
        /// </summary>
        public int winningHouseID=-1;
        public TimeSpan winningTimeLeft=TimeSpan.Zero;
    }

    [Serializable]
    public class AreaUpdateListItem
    {
        public Int32 areaID;
        public Int32 newFactionID;
        public Int32 newOwnerID;
        public Int32 connectorID;
        public Int32 special;
        public Int32 mapTerrain;
    }

    [Serializable]
    public class NameUpdateListItem
    {
        public Int32 areaID;
        public string newName;
    }

    [Serializable]
    public class ArmyReturnData
    {
        public Int64 armyID;
        public bool reinforcements;
        public Int32 homeVillageID;
        public Int32 travelFromVillageID;
        /// <summary>
        /// userID, aiPlayer, targetVillageID and transientID start at -1, while the other IDs and
        /// counts start at 0.
        /// </summary>
        public Int32 userID = -1;
        public Int32 aiPlayer = -1;
        public Int32 attackType;
        public DateTime startTime;
        public DateTime endTime;
        public DateTime curTime;
        public Int32 targetVillageID = -1;
        public Int32 numPeasants;
        public Int32 numArchers;
        public Int32 numPikemen;
        public Int32 numSwordsmen;
        public Int32 numCatapults;
        public Int32 numScouts;
        public Int32 captainsCommand;
        public Int32 numCaptains;
        public Int32 pillagePercent;
        public Int32 lootType;
        public double lootLevel;
        public Int64 snapshotID;
        public Int64 transientID = -1;
        public bool dead;
        public bool carryingFlag;
        
        /// <summary>
        /// Refers to a separate ArmyLootData object and stays null unless assigned, so it must be
        /// checked before its fields are read.
        /// </summary>
        public ArmyLootData lootData;

    }

    [Serializable]
    public class ArmyLootData
    {
        public Int32 woodLevel;
        public Int32 stoneLevel;
        public Int32 ironLevel;
        public Int32 pitchLevel;
        public Int32 aleLevel;
        public Int32 applesLevel;
        public Int32 breadLevel;
        public Int32 meatLevel;
        public Int32 cheeseLevel;
        public Int32 vegLevel;
        public Int32 fishLevel;
        public Int32 saltLevel;
        public Int32 venisonLevel;
        public Int32 wineLevel;
        public Int32 furnitureLevel;
        public Int32 clothesLevel;
        public Int32 spicesLevel;
        public Int32 silkLevel;
        public Int32 metalwareLevel;
        public Int32 bowsLevel;
        public Int32 pikesLevel;
        public Int32 swordsLevel;
        public Int32 armourLevel;
        public Int32 catapultLevel;
        /// <summary>
        /// The eight ransacked slots start at -1 instead of 0, so each slot holds -1 until a
        /// building type is stored there. At most eight types fit.
        /// </summary>
        public Int32 buildingTypeRansacked1=-1;
        public Int32 buildingTypeRansacked2=-1;
        public Int32 buildingTypeRansacked3=-1;
        public Int32 buildingTypeRansacked4=-1;
        public Int32 buildingTypeRansacked5=-1;
        public Int32 buildingTypeRansacked6=-1;
        public Int32 buildingTypeRansacked7=-1;
        public Int32 buildingTypeRansacked8=-1;
    }

    [Serializable]
    public class ReportListItem
    {
        public Int64 folderID = -1;
        public Int64 reportID;
        public DateTime reportTime;
        public Int32 otherUserID = -1;
        public string otherUser="";
        public String reportAboutUser="";
        public Int32 reportAboutUserID =-1;
        public Int32 sourceVillage= -1;
        public Int32 targetVillage = -1;

		/// <summary>
		/// Declared as Int16, unlike the other integer fields, so report type values are limited to
		/// -32768 through 32767.
		/// </summary>
		public Int16 reportType;

        public bool readStatus;
        public bool successStatus;
    }

    [Serializable]
    public class ReportFilterList
    {
        /// <summary>
        /// Every category starts true, so a new filter includes all twenty report kinds until a
        /// flag is cleared.
        /// </summary>
        public bool attacks = true;
        public bool defense = true;
        public bool areaChanges = true;
        public bool vassals = true;
        public bool reinforcements = true;
        public bool research = true;
        public bool scouting = true;
        public bool foraging = true;
        public bool elections = true;
        public bool factions = true;
        public bool religion = true;
        public bool trade = true;
        public bool cards = true;
        public bool enemyWarnings = true;
        public bool achievements = true;
        public bool buyVillages=true;
        public bool house = true;
        public bool diplomacyActive = true;
        public bool quests = true;
        public bool spins = true;
    }

    /// <summary>
    /// This does NOT contain:
    /// 1) AutoAttacker counter variables, as these are stored in the Game_Data_User table
    ///     Counters:
    ///         autoAttackBanditCounter 
    ///         autoAttackWolfCounter 
    ///         autoAttackAICounter 
    /// </summary>
    [Serializable]
    public class GameOptionsData
    {
        #region Auto Scout
	    /// <summary>
	    /// Every automation switch in this class starts false, so a freshly created options object
	    /// enables no automation.
	    /// </summary>
	    public bool autoScout = false;
        #endregion

        #region Auto Attack
        public bool autoAttack = false;

        public bool autoAttackBandit = false;

        public bool autoAttackWolf = false;

        public bool autoAttackAI = false;
        #endregion

        #region Auto Trade
        public bool autoTrade = false;

        public int autoTradeResource = 0;//resource ID

        public int autoTradePercent = 100;//amount of the resource to check for
        #endregion

        #region Auto Recruit
        public bool autoRecruit = false;
    
        /// <summary>
        /// The caps start at 500 for peasants, archers, swordsmen and pikemen and at 250 for
        /// catapults. They pair by name with the recruit flags below, which all start false.
        /// </summary>
        public int autoRecruitPeasants_Caps = 500;

        public int autoRecruitArchers_Caps = 500;

        public int autoRecruitSwordsmen_Caps = 500;
        
        public int autoRecruitPikemen_Caps = 500;
        
        public int autoRecruitCatapults_Caps = 250;

        public bool autoRecruitPeasants = false;

        public bool autoRecruitArchers = false;

        public bool autoRecruitSwordsmen = false;

        public bool autoRecruitPikemen = false;

        public bool autoRecruitCatapults = false;
        #endregion

        /// <summary>
        /// Starts false, like the automation switches.
        /// </summary>
        public bool profanityFilter = false;
    }

    #endregion

    #region Mail
    [Serializable]
    public class MailThreadListItem
    {
        public Int64 mailThreadID;
        public Int64 folderID = -1;

        /// <summary>
        /// Starts true, so a new thread entry counts as read unless it is set to false.
        /// </summary>
        public bool readStatus = true;
        public bool readOnly;

        public string subject="";
        /// <summary>
        /// An array, so one thread can list several other users; it stays null until assigned.
        /// </summary>
        public string[] otherUser;

        public DateTime mailTime;
        /// <summary>
        /// Holds the mail time a second time as a double. No code here keeps it in step with
        /// mailTime.
        /// </summary>
        public double mailTimeAsDouble;

        public Int32 specialType;
        public Int32 specialArea;
    }

    [Serializable]
    public class MailThreadItem
    {
        public Int64 mailID;

        public Int32 otherUserID = -1;
        public string otherUser;

        public DateTime mailTime;

        public double mailTimeAsDouble;
        
        public string body;

        /// <summary>
        /// Returns otherUser, which has no initializer, so the result is null until a name is
        /// assigned.
        /// </summary>
        public override string ToString()
        {
            return this.otherUser;
        }

        /// <summary>
        /// Like MailThreadListItem.readStatus, starts true.
        /// </summary>
        public bool readStatus = true;
    }

    [Serializable]
    public class MailItem
    {
        public Int64 mailID;
        public Int64 mailThreadID;

        public string otherUser;

        public DateTime mailTime;

        public string body="";
    }

    [Serializable]
    public class MailFolderItem
    {
        public Int64 mailFolderID;

        public string title="";
    }

    [Serializable]
    public class MailLink
    {
        public string objectName="";
        public Int32 objectID=-1;
        /// <summary>
        /// linkType starts at -1, which matches none of the LINKTYPE constants below, not even
        /// LINKTYPE_None (0).
        /// </summary>
        public Int32 linkType=-1;

        /// <summary>
        /// The valid linkType values run from 0 to 4.
        /// </summary>
        public const int LINKTYPE_None = 0;
        public const int LINKTYPE_Player = 1;
        public const int LINKTYPE_Village = 2;
        public const int LINKTYPE_Region = 3;
        public const int LINKTYPE_Video = 4;
    }
    #endregion Mail

    //=======================================
    // VILLAGES
    //=======================================
    #region Village

    [Serializable]
    public class VillageBuildingReturnData
    {
        public long buildingID;
        public Int32 buildingType;
        public RPCPoint buildingLocation;
        public DateTime completionTime;
        public DateTime lastCalcTime;
        public double calcRate;
        public double journeyTime;
        public double lastDataLevel;
        public RPCPoint storageLocation;
        public bool gotEmployee;
        public bool active;
        public bool deleting;
        public Int16 buildingOrderNumber;
        public DateTime deletionTime;
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public Int32[] capitalResourceLevels;
    }

    [Serializable]
    public class VillageResourceReturnData
    {
        /// <summary>
        /// villageID starts at -1. The resource levels are doubles, so they can hold fractional
        /// amounts.
        /// </summary>
        public Int32 villageID=-1;
        public double woodLevel;
        public double stoneLevel;
        public double ironLevel;
        public double pitchLevel;
        public double aleLevel;
        public double applesLevel;
        public double breadLevel;
        public double meatLevel;
        public double cheeseLevel;
        public double vegLevel;
        public double fishLevel;
        public double saltLevel;
        public double venisonLevel;
        public double wineLevel;
        public double furnitureLevel;
        public double clothesLevel;
        public double spicesLevel;
        public double silkLevel;
        public double metalwareLevel;
        public double bowsLevel;
        public double pikesLevel;
        public double swordsLevel;
        public double armourLevel;
    }

    [Serializable]
    public class VillageResourceAndStatsReturnData
    {
        /// <summary>
        /// Unlike VillageResourceReturnData, this class has no villageID and adds catapultLevel
        /// along with the population, production and troop figures below.
        /// </summary>
        public double woodLevel;
        public double stoneLevel;
        public double ironLevel;
        public double pitchLevel;
        public double aleLevel;
        public double applesLevel;
        public double breadLevel;
        public double meatLevel;
        public double cheeseLevel;
        public double vegLevel;
        public double fishLevel;
        public double saltLevel;
        public double venisonLevel;
        public double wineLevel;
        public double furnitureLevel;
        public double clothesLevel;
        public double spicesLevel;
        public double silkLevel;
        public double metalwareLevel;
        public double bowsLevel;
        public double pikesLevel;
        public double swordsLevel;
        public double armourLevel;
        public double catapultLevel;

        public Int32 taxLevel;
        public Int32 rationsLevel;
        public Int32 aleRationsLevel;
        public Int32 popularityLevel;
        public Int32 housingCapacity;
        public Int32 totalPeople;
        public Int32 sparePeople;

        public DateTime immigrationChangeTime;

        public double applesConsumption;
        public double breadConsumption;
        public double cheeseConsumption;
        public double meatConsumption;
        public double vegConsumption;
        public double fishConsumption;
        public DateTime consumptionLastTime;

        public double effectiveRationsLevel;

        public bool consumptionChangeTimeNeeded;
        public DateTime consumptionChangeTime;

        public Int32 numFoodTypesEaten;

        public double aleConsumption;
        public double effectiveAleRationsLevel;

        public Int32 numPositiveBuildings;
        public Int32 numNegativeBuildings;
        public Int32 numPopularityBuildings;

        /// <summary>
        /// Null until assigned. Each element is a PopEventData describing one active popularity
        /// event.
        /// </summary>
        public PopEventData[] popEventList;

        /// <summary>
        /// The five weapon groups (toBeMade, productionStart, productionEnd, productionRate) each
        /// have one field per weapon: Bows, Pikes, Swords, Armour and Catapults. Adding a weapon
        /// means adding a field to every group.
        /// </summary>
        public double toBeMade_Bows;
        public double toBeMade_Pikes;
        public double toBeMade_Swords;
        public double toBeMade_Armour;
        public double toBeMade_Catapults;

        public DateTime productionStart_Bows;
        public DateTime productionStart_Pikes;
        public DateTime productionStart_Swords;
        public DateTime productionStart_Armour;
        public DateTime productionStart_Catapults;

        public DateTime productionEnd_Bows;
        public DateTime productionEnd_Pikes;
        public DateTime productionEnd_Swords;
        public DateTime productionEnd_Armour;
        public DateTime productionEnd_Catapults;

        public double productionRate_Bows;
        public double productionRate_Pikes;
        public double productionRate_Swords;
        public double productionRate_Armour;
        public double productionRate_Catapults;

        public DateTime nextWeaponsCheck;

        public Int32 numTroops_Peasants;
        public Int32 numTroops_Pikemen;
        public Int32 numTroops_Swordsmen;
        public Int32 numTroops_Archers;
        public Int32 numTroops_Catapults;
        public Int32 numTroops_Scouts;
        public Int32 numTroops_Captains;

        public Int32 numStationedTroops_Peasants;
        public Int32 numStationedTroops_Pikemen;
        public Int32 numStationedTroops_Swordsmen;
        public Int32 numStationedTroops_Archers;
        public Int32 numStationedTroops_Catapults;

        /// <summary>
        /// DateTime.MinValue equals the value a DateTime field gets by default, so these
        /// initializers match the other DateTime fields that have none.
        /// </summary>
        public DateTime captainCreationTime = DateTime.MinValue;
        public bool captainCreating;

        public DateTime interdictProtectionEndTime = DateTime.MinValue;
        public DateTime excommunicationEndTime = DateTime.MinValue;

        public bool lastBanquetStored;
        public double lastBanquetHonour;
        public DateTime lastBanquetDate;

        public bool lastBattleStored;
        public double lastBattleHonour;
        public DateTime lastBattleDate;

        public DateTime peaceTime = DateTime.MinValue;

        public DateTime ownedDate = DateTime.MinValue;

        public DateTime nextMapTypeChange = DateTime.MinValue;

        /// <summary>
        /// Starts at -1, while every other count in this class starts at 0.
        /// </summary>
        public Int32 numMadeCaptains = -1;

        public double capitalGold;

        public Int32 capitalTaxRate;
        public Int32 lastCapitalTaxRate;
        public Int32 parentCapitalTaxRate;

        public Int32 numOfActiveChildrenAreas;

        /// <summary>
        /// Null until assigned, like capitalBuildingsBuilt and popEventList.
        /// </summary>
        public ResearchData capitalResearchData;

        public Int32 numParishFlags;

        public Int32[] capitalBuildingsBuilt;

        public Int32 numTraders;

        public DateTime nextCapitalDelete = DateTime.MinValue;

        public bool castleEnclosed;
    }

    [Serializable]
    public class PopEventData
    {
        public Int32 eventID=-1;
        public Int32 villageID=-1;
        public Int32 parishID=-1;
        public Int32 eventType;
        public Int32 eventEffect;
        public DateTime endTime;
        /// <summary>
        /// The IDs start at -1, while numIndividualEvents starts at 1, not 0.
        /// </summary>
        public Int32 numIndividualEvents=1;
    }

    [Serializable]
    public class CastleElement
    {
        public Int64 elementID=-1;
        public DateTime completionTime;
        /// <summary>
        /// The grid position and element type are bytes, so each is limited to 0–255.
        /// </summary>
        public byte xPos;
        public byte yPos;
        public byte elementType;
        public bool aggressiveDefender;
        public bool reinforcement;
        public bool vassalReinforcements;
        public float damage;
    }

    /// <summary>
    /// Has no [Serializable] attribute, unlike CastleElement, and keeps only the position, the type
    /// and the aggressive flag.
    /// </summary>
    public class CampCastleElement
    {
        public byte xPos;
        public byte yPos;
        public byte elementType;
        public bool aggressiveDefender;
    }

    /// <summary>
    /// Same as CampCastleElement plus a reinforcement flag, and it is also not marked
    /// [Serializable].
    /// </summary>
    public class CampCastleElementLL
    {
        public byte xPos;
        public byte yPos;
        public byte elementType;
        public bool aggressiveDefender;
        public bool reinforcement;
    }

    /// <summary>
    /// Not marked [Serializable]. Its IDs start at -1.
    /// </summary>
    public class PopFeederEventData
    {
        public Int32 feederID=-1;
        public Int32 parishID=-1;
        public DateTime eventTime;
        public Int32 eventType;
        public Int32 duration;
    }

    [Serializable]
    public class MarketTraderData
    {
        /// <summary>
        /// traderID and targetVillageID start at -1, and both times start at DateTime.MinValue.
        /// </summary>
        public Int64 traderID=-1;
        public Int32 homeVillageID;
        public Int32 targetVillageID=-1;
        public DateTime startTime=DateTime.MinValue;
        public DateTime endTime=DateTime.MinValue;
        public Int32 resource;
        public Int32 amount;
        public Int32 traderState;
        public Int32 goldCost;
        public Int32 numTraders;
    }

    [Serializable]
    public class PersonData
    {
        public Int64 personID=-1;
        public Int32 homeVillageID;
        public Int32 targetVillageID=-1;
        public DateTime startTime;
        public DateTime endTime;
        /// <summary>
        /// Its explicit DateTime.MinValue matches the default that startTime and endTime already
        /// get, so all three start equal.
        /// </summary>
        public DateTime lastSpyTime=DateTime.MinValue;
        public Int32 personType;
        public Int32 state;
        public Int32 spyCommandsDone;
        public Int32 command;
    }

    [Serializable]
    public class CounterSpyInfo
    {
        public Int32 userID=-1;
        public Int32 targetVillageID=-1;
        /// <summary>
        /// data, the IDs and commandType all start at -1, and targetUserName starts empty.
        /// </summary>
        public Int32 data=-1;
        public DateTime lastTime;
        public Int32 commandType=-1;
        public Int32 targetUserID=-1;
        public string targetUserName="";
    }

    [Serializable]
    public class GenericVillageHistoryData
    {
        public Int64 ID=-1;
        public Int32 villageID;
        public Int32 userID;
        public DateTime addedTime;
    }

    [Serializable]
    public class VassalInfo
    {
        public Int32 yourVillageID=-1;
        public Int32 villageID=-1;
        public double honourPerSecond;
        public Int32 stationed_Peasants;
        public Int32 stationed_Archers;
        public Int32 stationed_Pikemen;
        public Int32 stationed_Swordsmen;
        public Int32 stationed_Catapults;
        public Int32 rank;
        public Int32 subrank;
        /// <summary>
        /// male starts true, and both names start as empty strings.
        /// </summary>
        public bool male=true;
        public string liegelordname="";
        public string vassalPlayerName="";
    }

    #endregion

    #region World History
    public class NewsReportEntry
    {
        public Int32 reportType;
        public DateTime createdTime = DateTime.MinValue;
        public Int32 userID = -1;
        public string userName = "";
        public Int32 villageID = -1;
        public string villageName = "";
        public Int32 targetUserID = -1;
        public string targetUserName = "";
        public Int32 targetVillageId = -1;
        public string targetVillageName = "";
        public Int32 data1;
        /// <summary>
        /// Not marked [Serializable]. IDs start at -1, names start empty, and priority starts at 9.
        /// </summary>
        public Int32 priority=9;
    }
    #endregion World History

    public class WebPlayerInfo
    {
        /// <summary>
        /// Not marked [Serializable]. villageID starts at -1 and VillageName starts empty.
        /// </summary>
        public string VillageName="";
        public int villageID=-1;
    }
}
