/*
 * Reply naming the forum and thread IDs, both -1 until assigned.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class DeleteForumThread_ReturnType:Common_ReturnData
	{
		public long forumID=-1;
		public long threadID=-1;
	}
}
