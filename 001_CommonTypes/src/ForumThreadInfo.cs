/*
 * Serializable thread summary with a title, read flag, last date, ID and user name.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class ForumThreadInfo
	{
		public string threadTitle="";
		public bool threadRead;
		public DateTime lastDate=DateTime.MinValue;
		public long threadID=-1;
		public string userName="";
	}
}
