/*
 * Serializable candidate entry whose user ID is -1 and name empty until filled.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class ElectionInfo
	{
		public int userID=-1;
		public string userName="";
	}
}
