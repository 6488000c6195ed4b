/*
 * Parish members reply with IDs of -1, a vote cap, empty names, a voting flag, a member array and
 * a last proclamation time that defaults to MinValue.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetParishMembersList_ReturnType:Common_ReturnData
	{
		public int parishID=-1;
		public int leaderID=-1;
		public int underLevelLeaderID=-1;
		public int voteCap;
		
		public string leaderName="";
		public string underLevelLeaderName="";
		
		public bool votingAllowed;
		
		public ParishMember[] parishMembers;
		
		public DateTime lastProclamation=DateTime.MinValue;
	}
}
