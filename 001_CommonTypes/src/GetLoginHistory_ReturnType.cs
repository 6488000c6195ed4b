/*
 * Serializable reply carrying a list of login history entries.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class GetLoginHistory_ReturnType:Common_ReturnData
	{
		public List<LoginHistoryInfo> history;
	}
}
