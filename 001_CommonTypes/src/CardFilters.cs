/*
 * Turns integer card filter codes into display labels, using two separate numbering schemes. Named
 * constants give the top-level categories 0 to 12 and some extra codes from 101 to 110, and
 * getName turns only 0 to 12 into text. getName2 uses a different hex scheme of group bits plus a
 * small sub-index, so the 101 to 110 constants are not valid input there either. Both methods are
 * static and pure switches over SK.Text calls, each with a key and a default string, and they keep
 * no state between calls.
 */
namespace CommonTypes {
    /// <summary>
    /// ------------- List of filter categories -------------
    /// </summary>
    public class CardFilters {
        /// <summary>
        /// No filter
        /// </summary>
        public const int None = 0;

        /// <summary>
        /// Special category
        /// </summary>
        public const int Special = 1;

        /// <summary>
        /// Castle category
        /// </summary>
        public const int Castle = 2;

        /// <summary>
        /// Food category
        /// </summary>
        public const int Food = 3;

        /// <summary>
        /// Resources category
        /// </summary>
        public const int Resources = 4;

        /// <summary>
        /// WEAPONS AND SUPPLIES
        /// </summary>
        public const int Weapons = 5;

        /// <summary>
        /// HONOUR
        /// </summary>
        public const int Honour = 6;

        /// <summary>
        /// TRADING
        /// </summary>
        public const int Trading = 7;

        /// <summary>
        /// RESEARCH
        /// </summary>
        public const int Research = 8;

        /// <summary>
        /// RELIGION
        /// </summary>
        public const int Religion = 9;

        /// <summary>
        /// SCOUTING
        /// </summary>
        public const int Scouting = 10;

        /// <summary>
        /// ARMY
        /// </summary>
        public const int Army = 11;

        /// <summary>
        /// INDUSTRY
        /// </summary>
        public const int Industry = 12;

        /// <summary>
        /// Weapons (second set)
        /// </summary>
        public const int Weapons2 = 101;

        /// <summary>
        /// Food-bread
        /// </summary>
        public const int Bread = 102;

        /// <summary>
        /// Food-fish
        /// </summary>
        public const int Fish = 103;

        /// <summary>
        /// Food-apples
        /// </summary>
        public const int Apples = 104;

        /// <summary>
        /// Food-cheese
        /// </summary>
        public const int Cheese = 105;

        /// <summary>
        /// Food-meat
        /// </summary>
        public const int Meat = 106;

        /// <summary>
        /// Food-veg
        /// </summary>
        public const int Veg = 107;

        /// <summary>
        /// Food-ale
        /// </summary>
        public const int Ale = 108;

        /// <summary>
        /// Specialist
        /// </summary>
        public const int Specialist = 109;

        /// <summary>
        /// Parish all
        /// </summary>
        public const int Parish = 110;

        /// <summary>
        /// Get the string representation
        /// </summary>
        /// <param name="filter">The filter</param>
        /// <returns>The name</returns>
        public static string getName(int filter) {
            // Starts as string.Empty so any code without a case returns an empty string rather
            // than null, for example 13, -1 or the 101 to 110 constants such as Bread.
            string name = string.Empty;

            // Each case passes SK.Text a CARDFILTER_ key together with its own capitalised default
            // text, and returns whatever that call gives back.
            switch (filter) {
            // Code 0 maps to the NONE label here, while getName2 gives code 0 the ALL label.
            case 0:
                name = SK.Text("CARDFILTER_NONE", "NONE");
                break;
            case 1:
                name = SK.Text("CARDFILTER_SPECIAL", "SPECIAL");
                break;
            case 2:
                name = SK.Text("CARDFILTER_CASTLE", "CASTLE");
                break;
            case 3:
                name = SK.Text("CARDFILTER_FOOD", "FOOD");
                break;
            case 4:
                name = SK.Text("CARDFILTER_RESOURCES", "RESOURCES");
                break;
            case 5:
                name = SK.Text("CARDFILTER_WEAPONS", "WEAPONS");
                break;
            case 6:
                name = SK.Text("CARDFILTER_HONOUR", "HONOUR");
                break;
            case 7:
                name = SK.Text("CARDFILTER_TRADING", "TRADING");
                break;
            case 8:
                name = SK.Text("CARDFILTER_RESEARCH", "RESEARCH");
                break;
            case 9:
                name = SK.Text("CARDFILTER_RELIGION", "RELIGION");
                break;
            case 10:
                name = SK.Text("CARDFILTER_SCOUTING", "SCOUTING");
                break;
            case 11:
                name = SK.Text("CARDFILTER_ARMY", "ARMY");
                break;
            // Industry (12) is the highest code with a case, so every top-level constant from None
            // to Industry has a label.
            case 12:
                name = SK.Text("CARDFILTER_INDUSTRY", "INDUSTRY");
                break;
            }

            // No default branch exists, so unmatched codes leave name unchanged and the empty
            // string comes back.
            return name;
        }

        /// <summary>
        /// Get the string representation of a sub-category filter
        /// </summary>
        /// <param name="filter">The filter</param>
        /// <returns>The name</returns>
        public static string getName2(int filter) {
            // The empty string is returned for any code outside the listed hex values, including
            // the decimal constants of this class (passing Bread, 102, gives an empty result,
            // since bread is 0x1004 here).
            string name = string.Empty;

            // Codes in this switch are a group value plus a sub-index. Each group is a single bit
            // (0x1000, 0x2000, 0x4000 and so on up to 0x200000) and items add 1 to 8, so 0x1003 is
            // 0x1000 + 3, which is meat. Combined bits such as 0x3000 match no case.
            switch (filter) {
            // Zero, with no group bit set, is labelled ALL rather than NONE as in getName.
            case 0:
                name = SK.Text("CARDFILTER_ALL", "ALL");
                break;
            // The food group is 0x1000 itself, and 0x1001 to 0x1007 are its items. Their order
            // (apples, cheese, meat, bread, veg, fish, ale) differs from the 102 to 108 constants.
            case 0x1000:
                name = SK.Text("CARDFILTER_FOOD", "FOOD");
                break;
            case 0x1001:
                name = SK.Text("CARDFILTER_APPLES", "APPLES");
                break;
            case 0x1002:
                name = SK.Text("CARDFILTER_CHEESE", "CHEESE");
                break;
            case 0x1003:
                name = SK.Text("CARDFILTER_MEAT", "MEAT");
                break;
            case 0x1004:
                name = SK.Text("CARDFILTER_BREAD", "BREAD");
                break;
            case 0x1005:
                name = SK.Text("CARDFILTER_VEG", "VEGETABLES");
                break;
            case 0x1006:
                name = SK.Text("CARDFILTER_FISH", "FISH");
                break;
            case 0x1007:
                name = SK.Text("CARDFILTER_ALE", "ALE");
                break;
            // The resources group is 0x2000, with items 1 to 4 for wood, stone, iron and pitch.
            case 0x2000:
                name = SK.Text("CARDFILTER_RESOURCES", "RESOURCES");
                break;
            case 0x2001:
                name = SK.Text("CARDFILTER_WOOD", "WOOD");
                break;
            case 0x2002:
                name = SK.Text("CARDFILTER_STONE", "STONE");
                break;
            case 0x2003:
                name = SK.Text("CARDFILTER_IRON", "IRON");
                break;
            case 0x2004:
                name = SK.Text("CARDFILTER_PITCH", "PITCH");
                break;
            // Banqueting goods use group 0x4000 and run up to sub-index 8 (0x4008, silk), the
            // largest item range in the table.
            case 0x4000:
                name = SK.Text("CARDFILTER_BANQUET", "BANQUETING GOODS");
                break;
            case 0x4001:
                name = SK.Text("CARDFILTER_VENISON", "VENISON");
                break;
            case 0x4002:
                name = SK.Text("CARDFILTER_FURNITURE", "FURNITURE");
                break;
            case 0x4003:
                name = SK.Text("CARDFILTER_METALWARE", "METALWARE");
                break;
            case 0x4004:
                name = SK.Text("CARDFILTER_CLOTHES", "CLOTHES");
                break;
            case 0x4005:
                name = SK.Text("CARDFILTER_WINE", "WINE");
                break;
            case 0x4006:
                name = SK.Text("CARDFILTER_SALT", "SALT");
                break;
            case 0x4007:
                name = SK.Text("CARDFILTER_SPICES", "SPICES");
                break;
            case 0x4008:
                name = SK.Text("CARDFILTER_SILK", "SILK");
                break;
            // The weapons group 0x8000 reuses the CARDFILTER_WEAPONS key that getName uses for
            // code 5, so both show the same label.
            case 0x8000:
                name = SK.Text("CARDFILTER_WEAPONS", "WEAPONS");
                break;
            case 0x8001:
                name = SK.Text("CARDFILTER_BOWS", "BOWS");
                break;
            case 0x8002:
                name = SK.Text("CARDFILTER_PIKES", "PIKES");
                break;
            case 0x8003:
                name = SK.Text("CARDFILTER_ARMOUR", "ARMOUR");
                break;
            case 0x8004:
                name = SK.Text("CARDFILTER_SWORDS", "SWORDS");
                break;
            case 0x8005:
                name = SK.Text("CARDFILTER_CATAPULTS", "CATAPULTS");
                break;
            // From 0x10000 the group bits exceed 16 bits. Castle (0x10000) has items 1 to 4.
            case 0x10000:
                name = SK.Text("CARDFILTER_CASTLE", "CASTLE");
                break;
            case 0x10001:
                name = SK.Text("CARDFILTER_CASTLE_CONSTRUCTION", "CONSTRUCTION AND REPAIR");
                break;
            case 0x10002:
                name = SK.Text("CARDFILTER_DEFENCES", "DEFENCES");
                break;
            case 0x10003:
                name = SK.Text("CARDFILTER_WALLS", "WALLS AND TOWER STRENGTH");
                break;
            case 0x10004:
                name = SK.Text("CARDFILTER_KNIGHTS", "KNIGHTS");
                break;
            // The army group 0x20000 lists scouting as 0x20001, although getName treats scouting
            // (10) as a top-level category of its own.
            case 0x20000:
                name = SK.Text("CARDFILTER_ARMY", "ARMY");
                break;
            case 0x20001:
                name = SK.Text("CARDFILTER_SCOUTING", "SCOUTING");
                break;
            case 0x20002:
                name = SK.Text("CARDFILTER_SPEED", "SPEED");
                break;
            case 0x20003:
                name = SK.Text("CARDFILTER_RECRUITING", "RECRUITING");
                break;
            case 0x20004:
                name = SK.Text("CARDFILTER_TROOPS", "TROOPS");
                break;
            case 0x20005:
                name = SK.Text("CARDFILTER_STRATEGY", "STRATEGY AND DIPLOMACY");
                break;
            // Specialist, group 0x40000, holds items 1 to 8. Religion (0x40002), honour (0x40003)
            // and research (0x40006) share keys with top-level categories in getName.
            case 0x40000:
                name = SK.Text("CARDFILTER_SPECIALIST", "SPECIALIST");
                break;
            case 0x40001:
                name = SK.Text("CARDFILTER_TRADE", "TRADE");
                break;
            case 0x40002:
                name = SK.Text("CARDFILTER_RELIGION", "RELIGION");
                break;
            case 0x40003:
                name = SK.Text("CARDFILTER_HONOUR", "HONOUR");
                break;
            case 0x40004:
                name = SK.Text("CARDFILTER_GOLD", "GOLD");
                break;
            case 0x40005:
                name = SK.Text("CARDFILTER_POP", "POPULARITY AND POPULATION");
                break;
            case 0x40006:
                name = SK.Text("CARDFILTER_RESEARCH", "RESEARCH");
                break;
            case 0x40007:
                name = SK.Text("CARDFILTER_CAPACITY", "CAPACITY");
                break;
            case 0x40008:
                name = SK.Text("CARDFILTER_CONSTRUCTION", "CONSTRUCTION");
                break;
            // Parish (0x80000) has no sub-index cases, so 0x80001 and higher return an empty
            // string.
            case 0x80000:
                name = SK.Text("CARDFILTER_PARISH", "PARISH");
                break;
            // Recent (0x100000) and playable (0x200000) are also standalone group bits with no
            // items.
            case 0x100000:
                name = SK.Text("CARDFILTER_RECENT", "RECENT");
                break;
            case 0x200000:
                name = SK.Text("CARDFILTER_PLAYABLE", "PLAYABLE");
                break;
            }

            // The result is the text from the matched SK.Text call, or string.Empty when the
            // switch found no case.
            return name;
        }
    }
}
