/*
 * Declares a serializable record of quest progress: completion counts, the current quest id
 * (defaulting to -1), its start time, progress values and quest id arrays.
 */
using System;

namespace CommonTypes
{
	#region NEW POWER SYSTEM

	[Serializable]
	public class NewQuestsData
	{
		public int totalCompleted = 0;
		public int questID = -1;
		public DateTime startTime = DateTime.MinValue;
		public int data = 0;
		public int startingData = 0;
		public int completionState = 0;
		public int[] availableQuests = null;
		public int[] completedQuests = null;
		public int numAbandonedQuests;
	}


	

	#endregion NEW POWER SYSTEM

}
