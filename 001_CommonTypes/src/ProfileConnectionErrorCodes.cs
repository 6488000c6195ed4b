/*
 * Integer result codes for profile and card-play requests. 0 means an unknown failure, 1 means
 * success, and each value up to 27 names one specific refusal or error. Callers compare the
 * returned value against these constants.
 */
using System.Net.Sockets;

namespace CommonTypes
{
    public class ProfileConnectionErrorCodes
    {
        /// <summary>
        /// Zero is the failure default, so a result that was never set counts as a failure and not
        /// as a success.
        /// </summary>
        public const int UNKNOWN_FAILURE = 0;
        public const int SUCCESS = 1;
        public const int USER_GUID_ALREADY_EXISTS = 2;
        public const int USER_NAME_ALREADY_EXISTS = 3;
        public const int UNKNOWN_USER = 4;
        /// <summary>
        /// The PLAYCARD_ codes are reasons why playing a card was refused. The other codes cover
        /// users, the database, card strings, troop research and security.
        /// </summary>
        public const int PLAYCARD_CANT_PLAY_CARD_IN_THIS_SLOT = 5;
        public const int PLAYCARD_PREMIUM_CARD_ALREADY_IN_PLAY = 6;
        public const int PLAYCARD_ILLEGAL_CARD_SLOT = 7;
        public const int PLAYCARD_RANK_TO_LOW = 8;
        public const int PLAYCARD_CARD_ALREADY_IN_PLAY_IN_SLOT = 9;
        public const int PLAYCARD_DONT_OWN_VILLAGE = 10;
        public const int PLAYCARD_NO_CURRENT_RESEARCH = 11;
        public const int PLAYCARD_NO_CURRENT_BUILDING_QUEUE = 12;
        public const int DB_CONNECTION_FAILURE = 13;
        public const int ILLEGAL_CARD_STRING = 14;
        public const int PLAYCARD_NO_ROOM_FOR_TROOPS = 15;
        public const int CARD_NOT_IMPLEMENTED = 16;
        public const int CARD_TYPE_ALREADY_IN_PLAY = 17;
        public const int TROOP_NOT_RESEARCHED = 18;
        public const int PLAYCARD_NO_ROOM_FOR_MERCHANTS = 19;
        public const int PLAYCARD_NO_WALL_UNDERCONSTRUCTION = 20;
        public const int PLAYCARD_NO_MOAT_UNDERCONSTRUCTION = 21;
        public const int PLAYCARD_NO_PITS_UNDERCONSTRUCTION = 22;
        public const int PLAYCARD_NO_ROOM_FOR_MONKS = 23;
        public const int PLAYCARD_NO_ROOM_FOR_SCOUTS = 24;
        public const int PLAYCARD_NOTHING_UNDERCONSTRUCTION= 25;
        public const int DELETE_USER_GUID_NAME_MISMATCH = 26;
        public const int SECURITY_PROBLEM = 27;
    }
}
