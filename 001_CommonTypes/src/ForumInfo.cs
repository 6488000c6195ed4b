/*
 * Serializable forum summary whose title is empty, IDs and area fields -1, and last date
 * DateTime.MinValue until set.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class ForumInfo
	{
		public string forumTitle="";
		public int numPosts;
		public int numReadPosts;
		public DateTime lastDate=DateTime.MinValue;
		public int areaID=-1;
		public int areaType=-1;
		public long forumID=-1;
	}
}
