/*
 * Gives the battle counts fixed byte names for unit codes by aliasing CastlesCommon's constants,
 * so both sides always read the same number. Defender and attacker troops map kind to kind, the
 * four defender captain bytes are COMMAND1 plus 0 to 3, and the attacker captains alias
 * CastlesCommon's captain codes one for one.
 */
using CommonTypes;

namespace Globals
{
    /// <summary>
    /// Unit byte codes under the names the battle counts use; each is the CastlesCommon unit code
    /// of the same kind (defender captains take 85 to 88 of the defender captain range 85-89).
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Being const, each value is compiled into every assembly that uses it, so a change in
        /// CastlesCommon needs those users rebuilt as well.
        /// </summary>
        public const byte DEFENDER_PEASANT_BYTE = CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT;
        public const byte DEFENDER_SWORDSMAN_BYTE = CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN;
        public const byte DEFENDER_ARCHER_BYTE = CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER;
        public const byte DEFENDER_PIKEMAN_BYTE = CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN;
        /// <summary>
        /// Consecutive offsets from COMMAND1, so moving that code in CastlesCommon moves all four
        /// defender captain bytes together.
        /// </summary>
        public const byte DEFENDER_CAPTAIN_ARCHER_BYTE = CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1;
        public const byte DEFENDER_ARCHER_CAPTAIN_BYTE = CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1 + 1;
        public const byte DEFENDER_GATEMAN_BYTE = CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1 + 2;
        public const byte BLACK_DEFENDER_GATEMAN_BYTE = CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1 + 3;

        public const byte ATTACKER_PEASANT_BYTE = CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT;
        public const byte ATTACKER_SWORDSMAN_BYTE = CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN;
        public const byte ATTACKER_ARCHER_BYTE = CastlesCommon.CASTLE_UNIT_ATTACKER_ARCHER;
        public const byte ATTACKER_PIKEMAN_BYTE = CastlesCommon.CASTLE_UNIT_ATTACKER_PIKEMAN;
        public const byte ATTACKER_CATAPULT_BYTE = CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT;
        /// <summary>
        /// Each attacker captain byte takes the CastlesCommon captain code on its own line, so a
        /// count kept under one of these names is a count of that code.
        /// </summary>
        public const byte ATTACKER_CAPTAIN_ARCHER_BYTE = CastlesCommon.CASTLE_UNIT_CAPTAIN_DELAY;
        public const byte ATTACKER_CAPTAIN_PIKEMAN_BYTE = CastlesCommon.CASTLE_UNIT_CAPTAIN_RALLYING_CRY;
        public const byte ATTACKER_CAPTAIN_SWORDSMAN_BYTE = CastlesCommon.CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY;
        public const byte ATTACKER_CAPTAIN_TUNNELLOR_BYTE = CastlesCommon.CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY;
        public const byte ATTACKER_CAPTAIN_MINERS_BYTE = CastlesCommon.CASTLE_UNIT_CAPTAIN_BATTLE_CRY;
        public const byte ATTACKER_CAPTAIN_TRESUARYPILLAGE_BYTE = CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND6;
        public const byte ATTACKER_CAPTAIN_BUILDINGPILLAGE_BYTE = CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND7;
        public const byte ATTACKER_CAPTAIN_FOOD_TRUCK_BYTE = CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND8;
    }
}
