/*
 * Builds display titles for ranks and computes a crown-prince honour value. A rank index from 0 to
 * 22 selects a resource key from the male or female table, and that key is passed to SK.Text. The
 * full-title overload then adds a separator for rank 7 and up, plus a suffix chosen by band: 7–9,
 * 10–14, 15–20, 21 and 22. For the first four bands the ordinal is worldData.ranks_Levels[rank]
 * minus the sub-level, so it counts down as the sub-level rises; rank 22 counts up from the
 * sub-level instead.
 */
using System.Resources;

namespace CommonTypes
{
	/// <summary>
	/// Summary description for Rankings.
	/// </summary>
	public class Rankings
	{
		/// <summary>
		/// Unit for calcHonourForCrownPrince, which returns between 1.5 and 5 times this value for
		/// sub-ranks from 0 upward, that is 15,000,000 to 50,000,000.
		/// </summary>
		public const double RANK_UP_HONOUR_SPECIAL = 10000000;

		/// <summary>
		/// Resource keys indexed by rank from 0 to 22, where index 0 is the bare prefix. Its length
		/// of 23 is the bound every getRankingName overload checks, including for the female
		/// lookup.
		/// </summary>
		private static string[] rankNames = { 
                                               "RANKNAMES_",									// 0	
                                               "RANKNAMES_Bumpkin",								// 1	
                                               "RANKNAMES_Yokel",								// 2	
                                               "RANKNAMES_Peasant",								// 3	
                                               "RANKNAMES_Serf",								// 4	
                                               "RANKNAMES_Villein",								// 5	
                                               "RANKNAMES_Bondsman",							// 6	
                                               "RANKNAMES_Freeman",								// 7	
                                               "RANKNAMES_Commoner",							// 8	
                                               "RANKNAMES_Thane",								// 9	
                                               "RANKNAMES_Yeoman",								// 10	
                                               "RANKNAMES_Alderman",							// 11	
                                               "RANKNAMES_Gentleman",							// 12	
                                               "RANKNAMES_Page",								// 13	
                                               "RANKNAMES_Squire",								// 14	
                                               "RANKNAMES_Knight",								// 15	
                                               "RANKNAMES_Baron",								// 16	
                                               "RANKNAMES_Viscount",							// 17	
                                               "RANKNAMES_Earl",								// 18	
                                               "RANKNAMES_Marquis",								// 19	
                                               "RANKNAMES_Duke",								// 20	
                                               "RANKNAMES_Prince",								// 21	
                                               "RANKNAMES_CrownPrince"							// 22	
                                            };

		/// <summary>
		/// Parallel to rankNames with the same 23 entries, so the shared bound check in
		/// getRankingName(int, bool) also covers this table. The entries differ from rankNames only
		/// at indexes 12 and 15 to 22.
		/// </summary>
		private static string[] rankFemaleNames = { 
                                                    "RANKNAMES_",								// 0	
                                                    "RANKNAMES_Bumpkin",						// 1	
                                                    "RANKNAMES_Yokel",							// 2	
                                                    "RANKNAMES_Peasant",						// 3	
                                                    "RANKNAMES_Serf",							// 4	
                                                    "RANKNAMES_Villein",						// 5	
                                                    "RANKNAMES_Bondsman",						// 6	
                                                    "RANKNAMES_Freeman",						// 7	
                                                    "RANKNAMES_Commoner",						// 8	
                                                    "RANKNAMES_Thane",							// 9	
                                                    "RANKNAMES_Yeoman",							// 10	
                                                    "RANKNAMES_Alderman",						// 11	
                                                    "RANKNAMES_Lady",							// 12	
                                                    "RANKNAMES_Page",							// 13	
                                                    "RANKNAMES_Squire",							// 14	
                                                    "RANKNAMES_Dame",							// 15	
                                                    "RANKNAMES_Baroness",						// 16	
                                                    "RANKNAMES_Viscountess",					// 17	
                                                    "RANKNAMES_Countess",						// 18	
                                                    "RANKNAMES_Margravine",						// 19	
                                                    "RANKNAMES_Duchess",						// 20	
                                                    "RANKNAMES_Princess",						// 21	
                                                    "RANKNAMES_CrownPrincess"					// 22	
                                                  };

		/// <summary>
		/// Uses the male table only. Any rank below 0 or above 22 yields an empty string rather
		/// than throwing.
		/// </summary>
		public static string getRankingName( int rank )
		{
            if ((rank >= 0) && (rank < rankNames.Length))
            {
                return SK.Text(rankNames[rank]);
            }
            else
            {
                return "";
            }
		}

        /// <summary>
        /// Picks the female key when male is false. The bound comes from rankNames, which is safe
        /// only because both tables have 23 entries.
        /// </summary>
        public static string getRankingName(int rank, bool male)
        {
            if ((rank >= 0) && (rank < rankNames.Length))
            {
                return male ? SK.Text(rankNames[rank]) : SK.Text(rankFemaleNames[rank]);
            }
            else
            {
                return "";
            }
        }

		/// <summary>
		/// Same as the five-argument overload with addDash true, so ranks from 7 up get " - "
		/// between name and suffix.
		/// </summary>
		public static string getRankingName( WorldData worldData, int rank, int rankSubLevel, bool male )
		{
			return getRankingName( worldData, rank, rankSubLevel, true, male );
		}

		/// <summary>
		/// Builds the base name, then a separator, then a sub-level label. Ranks 0 to 6 return the
		/// plain name. For ranks 7 to 22, a count that matches no case appends nothing, so the
		/// result ends in the separator. A negative count, when rankSubLevel exceeds
		/// ranks_Levels[rank], is one such case. worldData is read only for ranks 7 to 22, and
		/// ranks_Levels must then have an entry at that index.
		/// </summary>
		public static string getRankingName( WorldData worldData, int rank, int rankSubLevel, bool addDash, bool male )
		{
			string rankname = getRankingName(rank, male);

			// The separator is added for every rank from 7 up, even when the switch below adds no
			// suffix.
			if ( rank >= 7 )
			{
				if ( addDash )
				{
					rankname += " - ";
				}
				else
				{
					rankname += " ";
				}
			}

			// Worked example: rank 8 with ranks_Levels[8] = 4 and rankSubLevel 1 gives a count of
			// 3, so the suffix is "3rd Grade". With rankSubLevel 4 the count is 0, which shares
			// the 1st label with a count of 1.
			switch ( rank )
			{
				// Peasurity
				case 7:
				case 8:
				case 9:
					{
						int maxCounter = worldData.ranks_Levels[rank];
						// reqCounter is the distance from rankSubLevel up to ranks_Levels[rank]; a
						// higher sub-level gives a lower ordinal.
						int reqCounter = maxCounter - rankSubLevel;
						// Only counts 0 to 4 get a grade here; larger or negative counts add
						// nothing.
						switch ( reqCounter )
						{
							case 0:
							case 1:
								rankname += SK.Text( "RANKLEVELS_1st_Grade", "1st Grade" );
								break;
							case 2:
								rankname += SK.Text( "RANKLEVELS_2nd_Grade", "2nd Grade" );
								break;
							case 3:
								rankname += SK.Text( "RANKLEVELS_3rd_Grade", "3rd Grade" );
								break;
							case 4:
								rankname += SK.Text( "RANKLEVELS_4th_Grade", "4th Grade" );
								break;
						}
					}
					break;
				// Gentry
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
					{
						int maxCounter = worldData.ranks_Levels[rank];
						int reqCounter = maxCounter - rankSubLevel;
						// Class labels cover counts 0 to 7. For example, ranks_Levels[12] = 7 with
						// rankSubLevel 2 gives a count of 5 and "5th Class".
						switch ( reqCounter )
						{
							case 0:
							case 1:
								rankname += SK.Text( "RANKLEVELS_1st_Class", "1st Class" );
								break;
							case 2:
								rankname += SK.Text( "RANKLEVELS_2nd_Class", "2nd Class" );
								break;
							case 3:
								rankname += SK.Text( "RANKLEVELS_3rd_Class", "3rd Class" );
								break;
							case 4:
								rankname += SK.Text( "RANKLEVELS_4th_Class", "4th Class" );
								break;
							case 5:
								rankname += SK.Text( "RANKLEVELS_5th_Class", "5th Class" );
								break;
							case 6:
								rankname += SK.Text( "RANKLEVELS_6th_Class", "6th Class" );
								break;
							case 7:
								rankname += SK.Text( "RANKLEVELS_7th_Class", "7th Class" );
								break;
						}
					}
					break;
				// Nobility
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 20:
					{
						int maxCounter = worldData.ranks_Levels[rank];
						int reqCounter = maxCounter - rankSubLevel;
						// Rank labels cover counts 0 to 15; beyond that nothing is appended.
						switch ( reqCounter )
						{
							case 0:
							case 1:
								rankname += SK.Text( "RANKLEVELS_1st_Rank", "1st Rank" );
								break;
							case 2:
								rankname += SK.Text( "RANKLEVELS_2nd_Rank", "2nd Rank" );
								break;
							case 3:
								rankname += SK.Text( "RANKLEVELS_3rd_Rank", "3rd Rank" );
								break;
							case 4:
								rankname += SK.Text( "RANKLEVELS_4th_Rank", "4th Rank" );
								break;
							case 5:
								rankname += SK.Text( "RANKLEVELS_5th_Rank", "5th Rank" );
								break;
							case 6:
								rankname += SK.Text( "RANKLEVELS_6th_Rank", "6th Rank" );
								break;
							case 7:
								rankname += SK.Text( "RANKLEVELS_7th_Rank", "7th Rank" );
								break;
							case 8:
								rankname += SK.Text( "RANKLEVELS_8th_Rank", "8th Rank" );
								break;
							case 9:
								rankname += SK.Text( "RANKLEVELS_9th_Rank", "9th Rank" );
								break;
							case 10:
								rankname += SK.Text( "RANKLEVELS_10th_Rank", "10th Rank" );
								break;
							case 11:
								rankname += SK.Text( "RANKLEVELS_11th_Rank", "11th Rank" );
								break;
							case 12:
								rankname += SK.Text( "RANKLEVELS_12th_Rank", "12th Rank" );
								break;
							case 13:
								rankname += SK.Text( "RANKLEVELS_13th_Rank", "13th Rank" );
								break;
							case 14:
								rankname += SK.Text( "RANKLEVELS_14th_Rank", "14th Rank" );
								break;
							case 15:
								rankname += SK.Text( "RANKLEVELS_15th_Rank", "15th Rank" );
								break;
						}
					}
					break;
				// Royalty
				case 21:
					{
						int maxCounter = worldData.ranks_Levels[rank];
						int reqCounter = maxCounter - rankSubLevel;
						// This band allows the widest range: counts 0 to 25, each mapped to an "In
						// Line" label.
						switch ( reqCounter )
						{
							case 0:
							case 1:
								rankname += SK.Text( "RANKLEVELS_1st_In_Line", "1st In Line" );
								break;
							case 2:
								rankname += SK.Text( "RANKLEVELS_2nd_In_Line", "2nd In Line" );
								break;
							case 3:
								rankname += SK.Text( "RANKLEVELS_3rd_In_Line", "3rd In Line" );
								break;
							case 4:
								rankname += SK.Text( "RANKLEVELS_4th_In_Line", "4th In Line" );
								break;
							case 5:
								rankname += SK.Text( "RANKLEVELS_5th_In_Line", "5th In Line" );
								break;
							case 6:
								rankname += SK.Text( "RANKLEVELS_6th_In_Line", "6th In Line" );
								break;
							case 7:
								rankname += SK.Text( "RANKLEVELS_7th_In_Line", "7th In Line" );
								break;
							case 8:
								rankname += SK.Text( "RANKLEVELS_8th_In_Line", "8th In Line" );
								break;
							case 9:
								rankname += SK.Text( "RANKLEVELS_9th_In_Line", "9th In Line" );
								break;
							case 10:
								rankname += SK.Text( "RANKLEVELS_10th_In_Line", "10th In Line" );
								break;
							case 11:
								rankname += SK.Text( "RANKLEVELS_11th_In_Line", "11th In Line" );
								break;
							case 12:
								rankname += SK.Text( "RANKLEVELS_12th_In_Line", "12th In Line" );
								break;
							case 13:
								rankname += SK.Text( "RANKLEVELS_13th_In_Line", "13th In Line" );
								break;
							case 14:
								rankname += SK.Text( "RANKLEVELS_14th_In_Line", "14th In Line" );
								break;
							case 15:
								rankname += SK.Text( "RANKLEVELS_15th_In_Line", "15th In Line" );
								break;
							case 16:
								rankname += SK.Text( "RANKLEVELS_16th_In_Line", "16th In Line" );
								break;
							case 17:
								rankname += SK.Text( "RANKLEVELS_17th_In_Line", "17th In Line" );
								break;
							case 18:
								rankname += SK.Text( "RANKLEVELS_18th_In_Line", "18th In Line" );
								break;
							case 19:
								rankname += SK.Text( "RANKLEVELS_19th_In_Line", "19th In Line" );
								break;
							case 20:
								rankname += SK.Text( "RANKLEVELS_20th_In_Line", "20th In Line" );
								break;
							case 21:
								rankname += SK.Text( "RANKLEVELS_21st_In_Line", "21st In Line" );
								break;
							case 22:
								rankname += SK.Text( "RANKLEVELS_22nd_In_Line", "22nd In Line" );
								break;
							case 23:
								rankname += SK.Text( "RANKLEVELS_23rd_In_Line", "23rd In Line" );
								break;
							case 24:
								rankname += SK.Text( "RANKLEVELS_24th_In_Line", "24th In Line" );
								break;
							case 25:
								rankname += SK.Text( "RANKLEVELS_25th_In_Line", "25th In Line" );
								break;
						}
					}
					break;
				case 22:
					{
						int maxCounter = worldData.ranks_Levels[rank];// crown prince
						// Rank 22 counts upward from the sub-level instead of down from
						// ranks_Levels. rankSubLevel 0 gives "Degree 1" and rankSubLevel 4 gives
						// "Degree 5".
						int reqCounter = rankSubLevel + 1;
                        // The number is formatted with ToString rather than chosen from a case
                        // list, so any sub-level produces a label.
                        rankname = rankname + SK.Text("RANKLEVELS_Degree", "Degree") + " " + reqCounter.ToString();
					}
					break;
			}

			return rankname;
		}

		/// <summary>
		/// Returns 1.5R plus 0.5R per sub-rank, where R is RANK_UP_HONOUR_SPECIAL, capped at 5R.
		/// Sub-rank 0 gives 15,000,000, sub-rank 3 gives 30,000,000, and sub-rank 7 reaches exactly
		/// 50,000,000. Every sub-rank from 7 up therefore returns the cap.
		/// </summary>
		public static double calcHonourForCrownPrince( int subRank )
		{
			// Sub-ranks above 10 skip the formula and return the same cap the clamp below would
			// give them.
			if ( subRank > 10 )
			{
				return RANK_UP_HONOUR_SPECIAL * 5;
			}

			// Negative sub-ranks are not clamped: -1 gives 10,000,000 and -3 gives 0.
			double honour = RANK_UP_HONOUR_SPECIAL * 1.5 + subRank * RANK_UP_HONOUR_SPECIAL * .5;
			// Sub-ranks 8 to 10 land here; for example, 8 would give 55,000,000 and is cut back to
			// 50,000,000.
			if ( honour > RANK_UP_HONOUR_SPECIAL * 5 )
			{
				honour = RANK_UP_HONOUR_SPECIAL * 5;
			}

			return honour;
		}
	}
}
