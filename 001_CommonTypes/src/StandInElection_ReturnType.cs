/*
 * Reply naming an area by ID and type, both -1 by default.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class StandInElection_ReturnType:Common_ReturnData
	{
		public int areaID=-1;
		public int areaType=-1;
	}
}
