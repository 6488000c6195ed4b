/*
 * Province election reply in the county election layout: IDs -1, names empty, a vote cap, voting
 * flag and member array, and next election and last proclamation times at MinValue.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetProvinceElectionInfo_ReturnType:Common_ReturnData
	{
		public int provinceID=-1;
		public int leaderID=-1;
		public int underLevelLeaderID=-1;
		public int voteCap;
		
		public string leaderName="";
		public string underLevelLeaderName="";
		
		public bool votingAllowed;
		
		public ParishMember[] provinceMembers;
		
		public DateTime nextElectionTime=DateTime.MinValue;
		
		public DateTime lastProclamation=DateTime.MinValue;
	}
}
