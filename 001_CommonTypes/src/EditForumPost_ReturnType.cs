/*
 * Reply with the new post text and the forum, thread and post IDs, which default to empty and -1.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class EditForumPost_ReturnType:Common_ReturnData
	{
		public string newPostText="";
		public long forumID=-1;
		public long threadID=-1;
		public long postID=-1;
	}
}
