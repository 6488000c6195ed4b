/*
 * Reply with source and target village IDs (-1 by default), the time, a people list, and faith
 * points level and rate.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class SendPeople_ReturnType:Common_ReturnData
	{
		public int villageID=-1;
		public int targetVillageID=-1;
		public DateTime currentTime;
		public List<PersonData> people;
		
		public double currentFaithPointsLevel;
		public double currentFaithPointsRate;
	}
}
