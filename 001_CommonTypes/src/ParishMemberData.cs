/*
 * Parish member entry whose ToString returns only the user name, which is empty by default.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class ParishMemberData
	{
		public string userName="";
		public int userID=-1;
		public bool access;
		
		public override string ToString()
		{
			return userName;
		}
	}
}
