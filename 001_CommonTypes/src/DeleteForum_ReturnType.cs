/*
 * Reply holding a single forum ID that stays -1 unless assigned.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class DeleteForum_ReturnType:Common_ReturnData
	{
		public long forumID=-1;
	}
}
