/*
 * Loads world map definitions from the maps string in Resources when constructed, and offers
 * static helpers for island worlds and sea travel. The constructor parses records in order into
 * maps, so each list index equals the world ID. getSeaConditions picks a daily value from a
 * repeating array, and adjustTravelTimes turns that value into a distance multiplier.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using CommonTypes.Properties;

namespace CommonTypes
{
	/// <summary>
	/// Summary description for WorldMapTypes.
	/// </summary>
	[XmlRootAttribute( "WorldMapTypes" )]
	public class WorldMapTypes
	{
		public const int MAP_DEFINITION_TYPE_UK_WORLD_1 = 0;
		public const int MAP_DEFINITION_TYPE_DE_WORLD_1 = 1;
		public const int MAP_DEFINITION_TYPE_UK_WORLD_2 = 2;

		public const int SEA_CHANGE_HOUR = 19; // change sea conditions at 7pm

		/// <summary>
		/// Index equals worldID because the constructor accepts IDs only in the order 0, 1, 2 and
		/// so on.
		/// </summary>
		private List<WorldMapType> maps = new List<WorldMapType>();

		public WorldMapTypes()
		{
			// Record layout, one value per line: world ID, map name, tile map name, width, height,
			// village density, county IDs ended by a negative number, then one more line.
			// Splitting on '\r' and '\n' separately leaves an empty entry inside each CRLF pair,
			// and the Length == 0 checks skip one such entry per step.
			string data = Resources.maps;

			string line = data;
			string[] lines;
			lines = line.Split( '\r', '\n' );
			int i = 0;
			int worldCount = 0;

			while ( true )
			{
				// read worldId
				if ( i >= lines.Length )
				{
					return;
				}
				int worldId = Convert.ToInt32( lines[i] );
				i++;

				if ( i >= lines.Length )
				{
					return;
				}
				if ( lines[i].Length == 0 )
					i++;
				// The first out-of-sequence ID stops parsing and keeps the maps read so far.
				// Non-numeric text instead makes Convert.ToInt32 throw.
				if ( worldId != worldCount )
				{
					return;
				}
				if ( worldId < 0 )
				{
					return;
				}

				WorldMapType tempMap = new WorldMapType();

				tempMap.worldID = worldId;

				// read map name
				tempMap.mapName = lines[i];
				i++;

				// read tilemap name
				if ( i >= lines.Length )
				{
					return;
				}
				if ( lines[i].Length == 0 )
					i++;
				tempMap.tmapName = lines[i];
				i++;

				// read tile map width
				if ( i >= lines.Length )
				{
					return;
				}
				if ( lines[i].Length == 0 )
					i++;
				tempMap.tileMapWidth = Convert.ToInt32( lines[i] );
				i++;

				// read tile map height
				if ( i >= lines.Length )
				{
					return;
				}
				if ( lines[i].Length == 0 )
					i++;
				tempMap.tileMapHeight = Convert.ToInt32( lines[i] );
				i++;

				// read village density
				if ( i >= lines.Length )
				{
					return;
				}
				if ( lines[i].Length == 0 )
					i++;
				tempMap.villageDensity = Convert.ToInt32( lines[i] );
				i++;

				// read starting counties
				if ( i >= lines.Length )
				{
					return;
				}
				if ( lines[i].Length == 0 )
					i++;
				
				int countyID = -1;
				while ( true )
				{
					countyID = Convert.ToInt32( lines[i] );
					i++;
					if ( i >= lines.Length )
					{
						break;
					}
					if ( lines[i].Length == 0 )
						i++;
					// The negative terminator is read but never added to startingCounties.
					if ( countyID < 0 )
					{
						break;
					}
					tempMap.startingCounties.Add( countyID );
				}
				// Steps past one more line after the terminator before looking for the next
				// record.
				i++;
				if ( i >= lines.Length )
				{
					return;
				}
				if ( lines[i].Length == 0 )
					i++;

				// Reached only when lines remain, so a record is stored only if more data follows
				// it.
				maps.Add( tempMap );

				worldCount++;
			}
		}

		public WorldMapType getMapData( int mapID )
		{
			if ( mapID >= 0 && mapID < maps.Count )
			{
				return maps[mapID];
			}
			// Unknown IDs get a fresh default object rather than null: worldID 0, empty names and
			// no counties.
			return new WorldMapType();
		}

		public int numMapTypes()
		{
			return maps == null ? -1 : maps.Count;
		}

		public static bool isIslandWorld( int worldID )
		{
			// Two ranges: 1300 to 1398 and 1600 to 1698.
			return ( ( worldID >= 1300 && worldID < 1399 ) || ( worldID >= 1600 && worldID < 1699 ) );
		}

		/// <summary>
		/// Returns false for non-island worlds. Otherwise it is true only when the two counties
		/// have different values in that range's table.
		/// </summary>
		public static bool isIslandTravel( int worldID, int countyID1, int countyID2 )
		{
			if ( isIslandWorld( worldID ) )
			{
				if ( worldID >= 1300 && worldID < 1399 )
				{
					return isIslandTravelPH( countyID1, countyID2 );
				}
				else if ( worldID >= 1600 && worldID < 1699 )
				{
					return isIslandTravelJPKR( countyID1, countyID2 );
				}
			}
			return false;
		}

		/// <summary>
		/// Indexed by county ID; counties with equal values count as the same island.
		/// </summary>
		private static int[] philippinesIslandMap = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 2, 1, 1, 3, 4, 1, 1, 5, 6, 7, 8, 8, 8, 9, 10, 10, 11, 12, 13, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 15, 21, 21, 34, 35, 36, 37, 22, 23, 23, 23, 23, 24, 25, 26, 27, 27, 28, 29, 30, 31, 32, 33, 16, 17, 18, 20, 19, 1, 38, 15 };

		public static bool isIslandTravelPH( int countyID1, int countyID2 )
		{
			if ( countyID1 >= 0 && countyID1 < philippinesIslandMap.Length &&
				countyID2 >= 0 && countyID2 < philippinesIslandMap.Length )
			{
				int island1 = philippinesIslandMap[countyID1];
				int island2 = philippinesIslandMap[countyID2];
				return island1 != island2;
			}

			return false;
		}

		private static int[] japanKoreaIslandMap = { 0, 1, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 4, 4, 4, 5, 6, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 8, 9, 10, 7 };

		public static bool isIslandTravelJPKR( int countyID1, int countyID2 )
		{
			if ( countyID1 >= 0 && countyID1 < japanKoreaIslandMap.Length &&
				countyID2 >= 0 && countyID2 < japanKoreaIslandMap.Length )
			{
				int island1 = japanKoreaIslandMap[countyID1];
				int island2 = japanKoreaIslandMap[countyID2];
				return island1 != island2;
			}

			return false;
		}

		/// <summary>
		/// Days are counted from SEA_CHANGE_HOUR on startingDate's day. The first two days after
		/// that, and any earlier time, use index 0, and the array then repeats. Example: 3.5 days
		/// after the anchor truncates to 3, minus one gives 2, so a 5-entry array uses index 2.
		/// </summary>
		public static int getSeaConditions( DateTime startingDate, DateTime currentTime, int[] seaConditionsData )
		{
			if ( seaConditionsData == null || seaConditionsData.Length == 0 )
			{
				return 0;
			}

			// ajusted so that sea conditions change at 7pm rather than midnight
			DateTime stormStartDateTime = new DateTime( startingDate.Year, startingDate.Month, startingDate.Day, SEA_CHANGE_HOUR, 0, 0 );

			TimeSpan span = currentTime - stormStartDateTime;
			int daysElapsed = (int)span.TotalDays;
			daysElapsed--;
			if ( daysElapsed < 0 )
			{
				daysElapsed = 0;
			}

			int stormIndex = daysElapsed % seaConditionsData.Length;

			return seaConditionsData[stormIndex];
		}

		public static decimal adjustTravelTimes( decimal currentDistance, DateTime startingDate, DateTime currentTime, int[] seaConditionData )
		{
			int seaC = getSeaConditions( startingDate, currentTime, seaConditionData );

			return adjustTravelTimes( currentDistance, seaC );
		}

		public static double adjustTravelTimes( double currentDistance, DateTime startingDate, DateTime currentTime, int[] seaConditionData )
		{
			int seaC = getSeaConditions( startingDate, currentTime, seaConditionData );

			return (double)adjustTravelTimes( (decimal)currentDistance, seaC );
		}

		// add 4 to conditions and clamp to 0-8
		private static decimal[] seaEffects = new decimal[] { 5m, 4m, 3m, 2m, 1m, 0.5m, 0.33m, 0.25m, 0.20m };
		/// <summary>
		/// A condition of -4 or lower multiplies distance by 5, 0 leaves it unchanged, and 4 or
		/// higher multiplies by 0.20. Example: distance 100 at condition 1 uses index 5 and gives
		/// 50.
		/// </summary>
		private static decimal adjustTravelTimes( decimal currentDistance, int conditions )
		{
			conditions += 4;
			if ( conditions < 0 )
				conditions = 0;
			else if ( conditions > 8 )
				conditions = 8;

			return currentDistance * seaEffects[conditions];
		}

		public static double adjustTravelTimes( double currentDistance, int seaCondtions )
		{
			return (double)adjustTravelTimes( (decimal)currentDistance, seaCondtions );
		}

	}
}
