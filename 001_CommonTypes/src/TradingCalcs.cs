/*
 * Prices trade goods from stored stock levels and sizes trading posts from per-building settings
 * in WorldData. calcGoldCost turns a stock level into a buy price from 1 to 187, and calcSellCost
 * takes an integer four fifths of a buy price. calcMaxLevel scales a carrying level by tier
 * settings.
 */
using System;

namespace CommonTypes
{
	public class TradingCalcs
	{
		public const int CAPITAL_CHURCH_FAITHPOINTS_PER_LEVEL_PER_DAY = 6;

		public static int calcGoldCost( WorldData worldData, int storedLevel, int buildingType, int newStoredLevel )
		{
			int minCost = calcGoldCost( worldData, storedLevel, buildingType );

			if ( storedLevel != newStoredLevel )
			{
				int maxCost = calcGoldCost( worldData, newStoredLevel, buildingType );

				if ( minCost > maxCost )
				{
					int tmp = minCost;
					minCost = maxCost;
					maxCost = tmp;
				}

				// Midpoint of the two prices, rounded down: costs 100 and 51 give 24 + 51 = 75.
				return ( ( maxCost - minCost ) / 2 ) + minCost;
			}
			else
			{
				return minCost;
			}
		}

		public static int calcGoldCost( WorldData worldData, int storedLevel, int buildingType )
		{
			// a + b + c = z + 300
			// a = 1.5
			// b = .001
			// where z = 300 - stored

			// b = -(a+/- sqrt(a^2-4bc)) / 2c

			double a = 1.5;
			int initConst2 = 1000;
			int building_setLevel = worldData.traderCarryingLevels[buildingType];
			double bb = 1.0 / initConst2;
			double c = 0.0 - (double)storedLevel / (double)building_setLevel;
			// Positive root of bb·x² + a·x + c = 0, rounded up; more stock per carrying level
			// gives a larger root and a lower price. Example: stored/setLevel = 100 gives c =
			// -100, a root of 63.94, a ceiling of 64 and a cost of 237.
			double exp = System.Math.Ceiling( ( System.Math.Sqrt( a * a - 4.0 * bb * c ) - a ) / ( 2.0 * bb ) );
			int cost = 301 - (int)exp;
			if ( cost < 2 )
			{
				// lowest is technically 2
				cost = 2;
			}
			if ( cost > 300 )
				cost = 300;

			// Scales by about 0.625 in integer steps: 300 becomes 150 then 187, 237 becomes 118
			// then 147, and 2 becomes 1 then 1.
			cost /= 2;
			cost += cost / 4;

			return cost;
		}

		public static int calcStartingLevels( WorldData worldData, int buildingType )
		{
			return 0;
		}

		public static int calcMaxLevel( WorldData worldData, int buildingType )
		{
			double s = 1.0;
			int d = 1;
			int carryingLevel = worldData.traderCarryingLevels[buildingType];
			if ( carryingLevel >= 1000 )
			{
				s = worldData.TradingPost_1000_Scalar / 10.0;
				d = worldData.TradingPost_1000_Divider;
			}
			else if ( carryingLevel >= 500 )
			{
				s = worldData.TradingPost_500_Scalar / 10.0;
				d = worldData.TradingPost_500_Divider;
			}
			else if ( carryingLevel >= 100 )
			{
				s = worldData.TradingPost_100_Scalar / 10.0;
				d = worldData.TradingPost_100_Divider;
			}
			else if ( carryingLevel >= 50 )
			{
				s = worldData.TradingPost_50_Scalar / 10.0;
				d = worldData.TradingPost_50_Divider;
			}
			else if ( carryingLevel >= 20 )
			{
				s = worldData.TradingPost_20_Scalar / 10.0;
				d = worldData.TradingPost_20_Divider;
			}
			else if ( carryingLevel >= 10 )
			{
				s = worldData.TradingPost_10_Scalar / 10.0;
				d = worldData.TradingPost_10_Divider;
			}
			else
			{
				s = worldData.TradingPost_1_Scalar / 10.0;
				d = worldData.TradingPost_1_Divider;
			}
			double f = 1000;
			// f*f/d is floating division because f is a double. Example: scalar 10, divider 1000
			// and carrying level 10 give (1000 + 1000) × 10 = 20000.
			return (int)( ( s * f + f * f / d ) * carryingLevel );
		}

		public static int calcSellCost( WorldData worldData, int storedLevel, int buildingType )
		{
			int buyCost = calcGoldCost( worldData, storedLevel, buildingType, storedLevel );
			return calcSellCost( worldData, buyCost );
		}

		public static int calcSellCost( WorldData worldData, int buyCost )
		{
			if ( buyCost > 0 )
			{
				// An integer fifth is taken off, so 187 becomes 150.
				int adjust = buyCost / 5;
				buyCost -= adjust;
				return buyCost;
			}

			return 0;
		}

		// important - this post calculation is not the same as the attacking of other ranked units
		public static int adjustInterdictionCostByTargetRank( int basePoints, int targetRank, bool secondAgeWorld )
		{
			// note these rank points start at 0 while strat rank points start at 1, so just add one to get it right
			targetRank++;

			if ( targetRank <= 15 )
			{
				return basePoints;
			}

			// Each step of targetRank above 15 adds 10, or 20 in a second-age world. Rank 20
			// becomes 21 and adds 6 × 20 = 120.
			return basePoints + ( ( targetRank - 15 ) * ( secondAgeWorld ? 20 : 10 ) );
		}
	}
}
