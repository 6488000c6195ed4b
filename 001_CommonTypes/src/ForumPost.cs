/*
 * Serializable forum post whose text and name are empty, IDs -1 and date MinValue by default.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class ForumPost
	{
		public string postText="";
		public DateTime date=DateTime.MinValue;
		public long postID=-1;
		public int userID=-1;
		public string userName="";
	}
}
