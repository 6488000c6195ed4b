/*
 * Reply pairing the current time with a list of people.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class RetrievePeople_ReturnType:Common_ReturnData
	{
		public DateTime currentTime;
		public List<PersonData> people;
	}
}
