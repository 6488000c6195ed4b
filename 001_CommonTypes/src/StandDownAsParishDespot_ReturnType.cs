/*
 * Reply with parish, leader and despot IDs and names, a next election time and a voting flag.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class StandDownAsParishDespot_ReturnType:Common_ReturnData
	{
		public int parishID=-1;
		public int leaderID=-1;
		public int despotID=-1;
		
		public string leaderName="";
		public string despotName="";
		
		public DateTime nextElectionTime=DateTime.MinValue;
		
		public bool votingAllowed;
	}
}
