using System;

namespace CommonTypes
{
    [Serializable]
    public class ContestServerEntry
    {
        //this is the userid
        public int UserID;

        public double Score
        {
            get
            {
                // Score is the gain since the contest started, e.g. StartValue 1200 and
                // CurrentValue 1850 give 650; it goes negative if the stat fell.
                return CurrentValue - StartValue;
            }
        }

        /// <summary>
        /// Placements are 1-based, so the top entry of a band is 1, not 0.
        /// </summary>
        public int Placement = 1;//start at 1
        
        //this is the value of the stats when the comp started
        public double StartValue;
        //the value of the stats at the last time this entry was queried from the server
        public double CurrentValue;

        public int RankBand;

        //where is this entry in the leaderboard
        public int IndexPosition; 

        //is this a new entry - unset this after all the server threads
        //are complete
        public bool isNew;

        /// <summary>
        /// Leaves StartValue and CurrentValue at 0, so Score starts at 0 until values are set.
        /// </summary>
        public ContestServerEntry(int id, int band)
        {
            this.UserID = id;
            this.RankBand = band;
        }

        public ContestServerEntry(int id, int band, double start, double current)
        {
            this.UserID = id;
            this.StartValue = start;
            this.CurrentValue = current;
            this.RankBand = band;
        }
    }
}
