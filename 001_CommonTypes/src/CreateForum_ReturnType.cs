/*
 * Serializable reply carrying the created forum's info record.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class CreateForum_ReturnType:Common_ReturnData
	{
		public ForumInfo forumInfo;
	}
}
