/*
 * Reply holding one barracks-space value that defaults to -1.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetCapitalBarracksSpace_ReturnType:Common_ReturnData
	{
		public int currentBarracksSpace=-1;
	}
}
