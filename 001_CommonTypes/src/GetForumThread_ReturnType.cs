/*
 * Thread reply with an empty-initialised post list and a thread ID of -1.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class GetForumThread_ReturnType:Common_ReturnData
	{
		public List<ForumPost> forumPosts=new List<ForumPost>();
		public long threadID=-1;
	}
}
