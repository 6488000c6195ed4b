/*
 * Reply naming the post's forum, thread and post IDs, each -1 until assigned.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class DeleteForumPost_ReturnType:Common_ReturnData
	{
		public long forumID=-1;
		public long threadID=-1;
		public long postID=-1;
	}
}
