/*
 * A plain holder for database statistics: element counts, "ident" values, user counts and the
 * number of owned villages. All fields are public, start at zero and are filled by the code that
 * uses the object. Int64 and long are the same type, while the other counters are 32-bit ints.
 */
using System.Net.Sockets;

using System;


namespace CommonTypes
{
    public class DBStatsClass
    {

        public long ActiveCastles_numElements =0;
        public Int64 ActiveCastles_ident =0;

        public long Snapshots_numElements =0;
        public Int64 Snapshots_ident = 0;

        public int Eventlist_numElements = 0;
        public int Eventlist_ident = 0;

        public int Factions_numElements = 0;


        public int ImmigrationEventlist_numElements = 0;
        public int ImmigrationEventlist_ident = 0;

        public Int64 VillageBuildings_numElements = 0;
        public Int64 VillageBuildings_ident = 0;

        public int Users_numElements = 0;
        public int Users_numLoggedInLast24Hours = 0;

        public int Villages_numOwned = 0;

        public DBStatsClass()
        {

        }
    }//End class ( DBStatsClass)
}
