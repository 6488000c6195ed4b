/*
 * Serializable reply pairing the current time with a list of people.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class GetActivePeople_ReturnType:Common_ReturnData
	{
		public DateTime currentTime;
		public List<PersonData> people;
	}
}
