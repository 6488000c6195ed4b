/*
 * Election reply whose current candidate, area and date default to -1 or MinValue; the top-three
 * names start empty and their vote counts at -1.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	[Serializable]
	public class GetCurrentElectionInfo_ReturnType:Common_ReturnData
	{
		public int availableVotes;
		/// <summary>
		/// The list is created empty, so it is not null before candidates are added.
		/// </summary>
		public List<ElectionInfo> candidates=new List<ElectionInfo>();
		public int currentCandidate=-1;
		public int areaID=-1;
		public int areaType=-1;
		public DateTime nextElectionDate=DateTime.MinValue;
		
		public string winner="";
		public int firstVotes=-1;
		public string second="";
		public int secondVotes=-1;
		public string third="";
		public int thirdVotes=-1;
	}
}
