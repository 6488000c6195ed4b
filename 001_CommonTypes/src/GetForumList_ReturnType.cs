/*
 * Forum list reply whose list is created empty rather than left null.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class GetForumList_ReturnType:Common_ReturnData
	{
		public List<ForumInfo> forumInfo=new List<ForumInfo>();
	}
}
