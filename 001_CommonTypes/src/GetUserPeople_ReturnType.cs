/*
 * Reply with the current time, a list of people and a list of counter-spy entries.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class GetUserPeople_ReturnType:Common_ReturnData
	{
		public DateTime currentTime;
		public List<PersonData> people;
		public List<CounterSpyInfo> counterSpyInfo;
	}
}
