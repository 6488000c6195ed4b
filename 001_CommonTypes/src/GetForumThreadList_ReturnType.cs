/*
 * Thread list reply with an empty-initialised thread list, a parish member list and a forum ID of
 * -1.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class GetForumThreadList_ReturnType:Common_ReturnData
	{
		public List<ForumThreadInfo> forumThreadInfo=new List<ForumThreadInfo>();
		public List<ParishMemberData> parishMembers;
		
		public long forumID=-1;
	}
}
