/*
 * Reply with an empty-initialised thread list and a forum ID that defaults to -1.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class NewForumThread_ReturnType:Common_ReturnData
	{
		public List<ForumThreadInfo> forumThreadInfo=new List<ForumThreadInfo>();
		public long forumID=-1;
	}
}
