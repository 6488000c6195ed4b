/*
 * Reply with an int array of glory points and a glory round record.
 */
using System;

namespace CommonTypes
{
	[Serializable]
	public class GetHouseGloryPoints_ReturnType:Common_ReturnData
	{
		public int[] gloryPoints;
		
		public GloryRoundData gloryRoundData;
	}
}
