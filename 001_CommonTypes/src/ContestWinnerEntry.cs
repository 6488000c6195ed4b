/*
 * Serializable record of a contest winner's band, placement and GUID string.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class ContestWinnerEntry
	{
		public int RankBand;
		public int Placement;
		
		public string UserGUID = string.Empty;
	}
}
