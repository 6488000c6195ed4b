/*
 * County election reply whose IDs are -1 and names empty by default, with a vote cap, voting flag
 * and member array; the next election and last proclamation times start at MinValue.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetCountyElectionInfo_ReturnType:Common_ReturnData
	{
		public int countyID=-1;
		public int leaderID=-1;
		public int underLevelLeaderID=-1;
		public int voteCap;
		
		public string leaderName="";
		public string underLevelLeaderName="";
		
		public bool votingAllowed;
		
		public ParishMember[] countyMembers;
		
		public DateTime nextElectionTime=DateTime.MinValue;
		
		public DateTime lastProclamation=DateTime.MinValue;
	}
}
