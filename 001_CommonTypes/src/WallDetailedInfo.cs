/*
 * Eight numbered int slots. A resource donation fills one slot, picked by the slot position of the
 * building and resource.
 */
using System;

namespace CommonTypes
{
    [Serializable()]
    public class WallDetailedInfo
    {
        public int detail1;
        public int detail2;
        public int detail3;
        public int detail4;
        public int detail5;
        public int detail6;
        public int detail7;
        public int detail8;

    }
}
