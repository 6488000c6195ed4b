/*
 * Reply holding one user ID, which stays -1 unless set.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetUserIDFromName_ReturnType:Common_ReturnData
	{
		public int userID=-1;
	}
}
