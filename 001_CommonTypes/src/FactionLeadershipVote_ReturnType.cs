/*
 * Reply with the caller's leader vote (-1 by default), a leader-changed flag, members, faction,
 * invites and applications.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class FactionLeadershipVote_ReturnType:Common_ReturnData
	{
		public int yourLeaderVote=-1;
		public bool leaderChanged;
		public FactionMemberData[] members;
		public FactionData yourFaction;
		public FactionInviteData[] invites;
		public List<FactionInviteData> applications;
	}
}
