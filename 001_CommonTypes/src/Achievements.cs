/*
 * Defines the integer codes for achievement badges as plain constants. A badge value is a tier
 * constant plus a category ID. The tiers use only bits 28 to 30: IRON is 0 and SAPPHIRE sets all
 * three bits. Every category ID shown is below 2^28, so the two parts never overlap and the sum
 * stays within Int32. Category IDs are grouped in blocks that start 32 apart (1, 33, 65, ... 385),
 * and each block reserves 16 values.
 */
using System;

namespace CommonTypes
{
	/// <summary>
	/// Worked example: SILVER + ATTACKING_WOLVES_PROTECTOR = 268435456 + 1 = 268435457. Masking
	/// that with 0x70000000 gives back 268435456, the tier, and masking with 0x0FFFFFFF gives back
	/// 1, the badge ID. An IRON badge equals its bare ID, because IRON is 0.
	/// </summary>
	public class Achievements
	{		
        /// <summary>
        /// Iron ID
        /// </summary>
        public const Int32 IRON = 0;

        /// <summary>
        /// Silver ID
        /// </summary>
        public const Int32 SILVER = 268435456;//2^28

        /// <summary>
        /// Also known as gold
        /// </summary>
        public const Int32 GOLD = 536870912;//2^29

        /// <summary>
        /// Diamond ID
        /// </summary>
        public const Int32 DIAMOND = 1073741824;//2^30

        /// <summary>
        /// Diamond 2
        /// </summary>
        public const Int32 DIAMOND2 = 1342177280;//2^30 + 2^28

        /// <summary>
        /// Diamond 3
        /// </summary>
        public const Int32 DIAMOND3 = 1610612736;//2^30 + 2^29

        /// <summary>
        /// Sapphire ID
        /// </summary>
        public const Int32 SAPPHIRE = 1879048192;//This is the special/ taunt Sapphire medal

		//BADGE IDs - the badge is comprised of the above colour + the ID below
		#region ATTACKING (1- 16)
		public const Int32 ATTACKING_WOLVES_PROTECTOR = 1;
		/// <summary>
		/// The attacking IDs run without gaps from 1 to 16 and fill the whole 1–16 block, so no
		/// value is free here for a further attacking badge.
		/// </summary>
		public const Int32 ATTACKING_BANDITS_LAW_BRINGER = 2;
		public const Int32 ATTACKING_TROOPS_WARRIOR = 3;
		public const Int32 ATTACKING_WOLFLAIRS_WOLF_HUNTER = 4;
		public const Int32 ATTACKING_BANDITCAMPS_WEREGILD = 5;
		public const Int32 ATTACKING_RATSCASTLE_RATTY_LOST_AGAIN = 6;
		public const Int32 ATTACKING_SNAKESCASTLE_SNAKES_DOWNFALL = 7;
		public const Int32 ATTACKING_PIGSCASTLE_SQUEALPIGGY = 8;
		public const Int32 ATTACKING_WOLFSCASTLE_WOLFBANE = 9;
		public const Int32 ATTACKING_FLAGS_FLAG_RAIDER  = 10;
		public const Int32 ATTACKING_RAZE_FIRESTARTER = 11;
		public const Int32 ATTACKING_CAPTURE_CONQUEROR = 12;
		public const Int32 ATTACKING_PILLAGE_VIKING = 13;
		public const Int32 ATTACKING_RANSACK_VANDAL = 14;
		public const Int32 ATTACKING_PALADINCASTLE_EVILLORD = 15;
        public const Int32 ATTACKING_TREASURESCASTLE_TREASUREHUNTER = 16;
        #endregion

        #region DEFENDING (33 - 48)
        /// <summary>
        /// Defending IDs start at 33, the second block, and values 38 to 48 are still free within
        /// it.
        /// </summary>
        public const Int32 DEFENDING_SURVIVEATTACKS_CANT_TOUCH_ME = 33;
		public const Int32 DEFENDING_SURVIVEARMYSIZE_DEFENSIVE_MASTER = 34;
		/// <summary>
		/// The two xx-prefixed constants still hold 35 and 36, so those numbers are taken and the
		/// next defending ID continues at 37.
		/// </summary>
		public const Int32 xxDEFENDING_REINFORCEMENTDEFEMD_HELPING_HAND = 35;
		public const Int32 xxDEFENDING_SURVIVETROOPSDAILY_ROCKHARD = 36;
		public const Int32 DEFENDING_KILLATTACKS_VANQUISHER = 37;
		#endregion

		#region CASTLE (65 - 80)
		/// <summary>
		/// Castle IDs use 65 to 67, which leaves 68 to 80 free in this block.
		/// </summary>
		public const Int32 CASTLE_FIREBALLISTAS_BALLISTA_CRAZY = 65;
		public const Int32 CASTLE_POUROIL_FEEL_THE_HEAT = 66;
		public const Int32 CASTLE_STAKE_TRAPS_DEATHTRAP = 67;
		#endregion

		#region VILLAGE (97 - 112)
		public const Int32 VILLAGE_HOPSFARM_HEAVY_DRINKER = 97;
		public const Int32 VILLAGE_FOODFARMS_GLUTTON = 98;
		public const Int32 VILLAGE_GARDENS_GARDENER = 99;
		public const Int32 VILLAGE_GOLD_MISER = 100;
		public const Int32 VILLAGE_SENDGOODS_CHARITY = 101;
		#endregion

		#region MONKS (129 - 144)
		public const Int32 MONKS_CUREDISEASE_HEALER = 129;
		public const Int32 MONKS_INTERDICT_PEACEBRINGER = 130;
		public const Int32 MONKS_INFLUENCE_DIPLOMAT = 131;
		#endregion

		#region SCOUTING (161 - 176)
		public const Int32 SCOUTING_SCOUTRESOURCES_HORSE_MASTER = 161;
		public const Int32 SCOUTING_UNCOVERSTASHES_LIGHTNING_SPEED = 162;
		public const Int32 SCOUTING_PACKETSRETREIVED_MASTER_FORAGER = 163;
		#endregion

		#region FACTIONS (193 - 208)
		public const Int32 FACTIONS_GLORYROUND_GLORY_STAR = 193;
		public const Int32 FACTIONS_CONTROLAREA_KINGS_KIN = 194;
		public const Int32 FACTIONS_SAMEFACTION_LOYAL_MEMBER = 195;
		#endregion

		#region RESEARCH (225 - 240)
		public const Int32 RESEARCH_BRANCHES_GENIUS = 225;
		public const Int32 RESEARCH_COMPLETED_LEARNED_SCHOLAR = 226;
			#endregion

		#region MARKET (257 - 272)
		public const Int32 MARKET_MAKEGOLD_STOCKBROKER = 257;
		#endregion

		#region BANQUETING (289 - 304)
		public const Int32 BANQUETING_NUMTYPES_FINE_DINING = 289;
		public const Int32 BANQUETING_HONOUR_BANQUET_KING = 290;
		#endregion

		#region LEADERBOARD (321 - 336)
		public const Int32 LEADERBOARD_POSITION_FAME = 321;
		#endregion

		#region PARISH (353 - 368)
		public const Int32 PARISH_DONATEPACKETS_TEAM_PLAYER = 353;
		public const Int32 PARISH_PLACEBUILDINGS_SKILLED_RULER = 354;
		#endregion

		#region BADGE_OF_OFFICE (385 - 400)
		/// <summary>
		/// Badge-of-office IDs 385 to 388 are the highest shown. Even SAPPHIRE + 388 = 1879048580
		/// stays below Int32.MaxValue (2147483647).
		/// </summary>
		public const Int32 BADGEOFOFFICE_STEWARD_OFFICER = 385;
		public const Int32 BADGEOFOFFICE_COUNTY_HIGH_OFFICER = 386;
		public const Int32 BADGEOFOFFICE_PROVINCE_MIGHTY_RULER = 387;
        public const Int32 BADGEOFOFFICE_COUNTRY_LIONHEART = 388;
        #endregion
    }

}
