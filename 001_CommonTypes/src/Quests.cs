/*
 * Defines the tutorial quests and their rewards as constants, and stores two flat lookup tables
 * built from them. getQuestText turns a quest id into localized text. Both getQuestRewards
 * overloads scan a table of four-int rows and return every row for the quest as a QuestReward. The
 * first overload uses the built-in table and can also write display text; the second reads an
 * array supplied by the caller. getQuestObjectiveFlag and getQuestFromObjectiveFlag look up the
 * quest-to-status-flag pairs in either direction.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
    /// <summary>
    /// Objective flags that a quest's completion can depend on. They start at 10001 so they do not
    /// overlap quest ids (1–16) or reward types (20000+).
    /// </summary>
    public class QuestStatusFlags
    {
        public const Int32 HONOUR_TAB_VISITED = 10001;
        public const Int32 PLAY_WOODSMANSHIP_CARD = 10002;
        public const Int32 TAX_RATE_CHANGED = 10003;

        public const Int32 GOTO_CASTLE_SCREEN = 10004;
        public const Int32 PLAY_COMPLETE_CASTLE_CARD = 10005;
        public const Int32 SCOUT_RESOURCE_PILE = 10006;

        public const Int32 BUY_WOOD_HAUL_CARD = 10007;
    }

    public class Quests
    {
        /// <summary>
        /// One reward row: its kind (a REWARD_TYPE_ constant), a value whose meaning depends on the
        /// kind, the amount, and optional display text. For a resource the value is the resource
        /// type; for a card it is the card id.
        /// </summary>
        public class QuestReward
        {
            /// <summary>
            /// The -1 defaults mark a reward that has not been filled from a table. explanation
            /// stays empty unless text was requested.
            /// </summary>
            public int type = -1;
            public int data = -1;
            public int amount;

            public string explanation="";
        }

        /// <summary>
        /// A flat array of pairs: the even index holds the quest and the next index holds its
        /// objective flag. Only the seven quests listed here have a flag. The pairs follow tutorial
        /// flow, not numeric order; TUTORIAL_CARD_POINTS (13) comes before
        /// TUTORIAL_INCREASING_POPULARITY (14) but maps to BUY_WOOD_HAUL_CARD.
        /// </summary>
        private static int[] questToStatusFlagMapping = new int[]    {
        TUTORIAL_GOTO_HONOUR_TAB, QuestStatusFlags.HONOUR_TAB_VISITED,
		TUTORIAL_PLAY_WOODSMANSHIP_CARD, QuestStatusFlags.PLAY_WOODSMANSHIP_CARD,
		TUTORIAL_CARD_POINTS, QuestStatusFlags.BUY_WOOD_HAUL_CARD,
		TUTORIAL_INCREASING_POPULARITY, QuestStatusFlags.TAX_RATE_CHANGED,
        TUTORIAL_GOTO_CASTLE_SCREEN, QuestStatusFlags.GOTO_CASTLE_SCREEN,
        TUTORIAL_PLAY_COMPLETE_CASTLE_CARD, QuestStatusFlags.PLAY_COMPLETE_CASTLE_CARD,
        ENDTUTORIAL_SCOUT_A_RESOURCE_PILE, QuestStatusFlags.SCOUT_RESOURCE_PILE
        };

        /// <summary>
        /// Maps a quest id to its localized description through SK.Text, passing a key and an
        /// English fallback. Ids without a case, including NO_QUEST, get the fixed English "Unknown
        /// Quest", which is not localized.
        /// </summary>
        public static string getQuestText(int quest)
        {
            switch (quest)
            {
                case TUTORIAL_BUILD_APPLE_FARM: return SK.Text("QUEST_DESCRIPTION_TUTORIAL_BUILD_APPLE_FARM", "Build an Apple Farm");
                case TUTORIAL_BUILD_WOODCUTTER: return SK.Text("QUEST_DESCRIPTION_TUTORIAL_BUILD_WOODCUTTER", "Build a Woodcutter's Hut and a Stone Quarry");
                case TUTORIAL_RESEARCH_ARTS: return SK.Text("QUEST_DESCRIPTION_TUTORIAL_RESEARCH_ARTS", "Research Arts");
                case TUTORIAL_GOTO_HONOUR_TAB: return SK.Text("QUEST_DESCRIPTION_TUTORIAL_GOTO_HONOUR_TAB", "Go to the Honour Tab");
                case TUTORIAL_RANK_SCREEN_PROMOTE: return SK.Text("QUEST_DESCRIPTION_TUTORIAL_RANK_SCREEN_PROMOTE", "Promote Yourself to Bumpkin");
                case TUTORIAL_PLAY_WOODSMANSHIP_CARD: return  SK.Text("QUEST_DESCRIPTION_TUTORIAL_PLAY_ORCHARD_CARD", "Play a Woodsmanship Card");
                case TUTORIAL_CARD_POINTS: return SK.Text("QUEST_DESCRIPTION_TUTORIAL_CARD_POINTS", "Buy a Small Wood Haul Card");
                case TUTORIAL_GOTO_CASTLE_SCREEN: return SK.Text("QUEST_DESCRIPTION_TUTORIAL_GOTO_CASTLE_SCREEN", "Go to the Castle Screen");
                case TUTORIAL_ENCLOSED_CASTLE: return SK.Text("QUEST_DESCRIPTION_TUTORIAL_ENCLOSED_CASTLE", "Enclose your keep and Upload your castle");
                case TUTORIAL_PLAY_COMPLETE_CASTLE_CARD: return SK.Text("QUEST_DESCRIPTION_TUTORIAL_PLAY_COMPLETE_CASTLE_CARD", "Play a Complete Castle Card");
                case TUTORIAL_INCREASING_POPULARITY: return SK.Text("QUEST_DESCRIPTION_TUTORIAL_INCREASING_POPULARITY", "Increase Popularity using Bribes");
                case ENDTUTORIAL_SCOUT_A_RESOURCE_PILE: return SK.Text("QUEST_DESCRIPTION_ENDTUTORIAL_SCOUT_A_RESOURCE_PILE", "Scout a resource Pile");
                case ENDTUTORIAL_ACHIEVE_VETERAN3: return SK.Text("QUEST_DESCRIPTION_ENDTUTORIAL_ACHIEVE_VETERAN3", "Achieve the rank of Kingdoms veteran level 3");
                default: return "Unknown Quest";
            }
        }

        /// <summary>
        /// A flat array of four-int rows: quest, reward type, data, amount. A quest may have
        /// several rows, such as TUTORIAL_BUILD_WOODCUTTER with two resource rows or
        /// TUTORIAL_PLAY_COMPLETE_CASTLE_CARD with three. Card rows keep the card id in data and
        /// use 0 as the amount.
        /// </summary>
        private static int[] questRewards = new int[]        {
    TUTORIAL_BUILD_APPLE_FARM, Quests.REWARD_TYPE_RESOURCE, 13, 200,
    TUTORIAL_BUILD_WOODCUTTER, Quests.REWARD_TYPE_RESOURCE, 6, 300,
    TUTORIAL_BUILD_WOODCUTTER, Quests.REWARD_TYPE_RESOURCE, 7, 100,
    TUTORIAL_RESEARCH_ARTS, Quests.REWARD_TYPE_RESEARCH_POINT, 0, 1,
    TUTORIAL_GOTO_HONOUR_TAB, Quests.REWARD_TYPE_HONOUR, 0, 10,
    TUTORIAL_RANK_SCREEN_PROMOTE, Quests.REWARD_TYPE_CARD, 769, 0,
    TUTORIAL_PLAY_WOODSMANSHIP_CARD, Quests.REWARD_TYPE_CARD_POINTS, 0, 7,
    TUTORIAL_CARD_POINTS, Quests.REWARD_TYPE_CARD, 4113, 0,
    TUTORIAL_INCREASING_POPULARITY, Quests.REWARD_TYPE_GOLD, 0, 100,
    TUTORIAL_GOTO_CASTLE_SCREEN, Quests.REWARD_TYPE_RESOURCE, 6, 500,
    TUTORIAL_ENCLOSED_CASTLE, Quests.REWARD_TYPE_CARD, 3201, 0,
    TUTORIAL_PLAY_COMPLETE_CASTLE_CARD, Quests.REWARD_TYPE_RESOURCE, 6, 500,
    TUTORIAL_PLAY_COMPLETE_CASTLE_CARD, Quests.REWARD_TYPE_RESOURCE, 7, 500,
    TUTORIAL_PLAY_COMPLETE_CASTLE_CARD, Quests.REWARD_TYPE_CUSTOM_TUTORIAL_INCOMING_ATTACK, 0, 15,
    ENDTUTORIAL_SCOUT_A_RESOURCE_PILE, Quests.REWARD_TYPE_RESOURCE, 6, 300,
    ENDTUTORIAL_SCOUT_A_RESOURCE_PILE, Quests.REWARD_TYPE_RESOURCE, 7, 200,
    ENDTUTORIAL_ACHIEVE_VETERAN3, Quests.REWARD_TYPE_GOLD, 0, 100,
        };

        /// <summary>
        /// Scans every row and collects each one whose first int equals the quest, so the result
        /// keeps the table's order. A quest with no rows gives an empty list, not null. For
        /// example, TUTORIAL_BUILD_WOODCUTTER returns two rewards: (RESOURCE, 6, 300) followed by
        /// (RESOURCE, 7, 100).
        /// </summary>
        public static List<QuestReward> getQuestRewards(int quest, bool createText, System.Globalization.NumberFormatInfo nfi)
        {
            List<QuestReward> rewards = new List<QuestReward>();
            // Integer division by 4 counts whole rows only. An incomplete trailing row would be
            // ignored rather than read past the end.
            for (int i = 0; i < questRewards.Length / 4; i++)
            {
                if (questRewards[i * 4] == quest)
                {
                    QuestReward qr = new QuestReward();
                    qr.type = questRewards[i * 4 + 1];
                    qr.data = questRewards[i * 4 + 2];
                    qr.amount = questRewards[i * 4 + 3];

                    // Text is built only when it is requested and a number format is given.
                    // Otherwise explanation stays empty.
                    if (createText && nfi != null)
                    {
                        switch (qr.type)
                        {
                            // Format "N" with no precision uses nfi.NumberDecimalDigits and adds
                            // group separators. Under the invariant culture, 1500 becomes
                            // "1,500.00".
                            case REWARD_TYPE_RESOURCE: qr.explanation = qr.amount.ToString("N", nfi) + " " + VillageBuildingsData.getResourceNames(qr.data); break;
                            case REWARD_TYPE_HONOUR: qr.explanation = qr.amount.ToString("N", nfi) + " " + SK.Text("GENERIC_Honour", "Honour"); break;
                            case REWARD_TYPE_GOLD: qr.explanation = qr.amount.ToString("N", nfi) + " " + SK.Text("GENERIC_Gold", "Gold"); break;
                            case REWARD_TYPE_RESEARCH_POINT:
                                // Exactly one point gets its own singular text. Every other amount
                                // uses the formatted number plus the plural label.
                                if (qr.amount == 1)
                                {
                                    qr.explanation = SK.Text("QUEST_1_Research_Points", "1 Research Point");
                                }
                                else
                                {
                                    qr.explanation = qr.amount.ToString("N", nfi) + " " + SK.Text("QUEST_X_Research_Points", "Research Points");
                                }
                                break;
                            case REWARD_TYPE_CARD:
                                // Card id 4113, which the table awards for TUTORIAL_CARD_POINTS,
                                // gets a fixed localized text instead of the generic card
                                // description lookup.
                                if (qr.data == 4113)
                                {
                                    qr.explanation = SK.Text("QUEST_3_Day_Premium", "2 Day Premium Token");
                                }
                                else
                                {
                                    qr.explanation = SK.Text("GENERIC_Card", "Card") + " : " + CardTypes.getDescriptionFromCard(qr.data);
                                };
                                break;
                            // Reward types with no case here, such as REWARD_TYPE_FAITH_POINTS,
                            // keep the empty explanation.
                            case REWARD_TYPE_CARD_POINTS: qr.explanation = qr.amount.ToString("N", nfi) + " " + SK.Text("GENERIC_Card_Points", "Card Points"); break;
                            case REWARD_TYPE_CUSTOM_TUTORIAL_INCOMING_ATTACK: qr.explanation = SK.Text("QUEST_Small_Incoming_Attack", "Small incoming attack"); break;
                        }
                    }
                    rewards.Add(qr);
                }
            }
            return rewards;
        }

        /// <summary>
        /// Mobile returns this array
        ///
        ///  { QuestType, REWARD_TYPE_RESOURCE,  CARD_TYPE,  RESOURCE AMOUNT},
        /// </summary>
        /// <param name="quest"></param>
        /// <returns></returns>
        public static List<QuestReward> getQuestRewards(Int32 quest, Int32[] mobileQuestRewards)
        {
            // Does the same row scan as the overload above, but over the caller's four-int array
            // and without building any text. A null array throws NullReferenceException when its
            // Length is read.
            List<QuestReward> rewards = new List<QuestReward>();
            for (int i = 0; i < mobileQuestRewards.Length / 4; i++)
            {
                if (mobileQuestRewards[i * 4] == quest)
                {
                    QuestReward qr = new QuestReward();
                    qr.type = mobileQuestRewards[i * 4 + 1];
                    qr.data = mobileQuestRewards[i * 4 + 2];
                    qr.amount = mobileQuestRewards[i * 4 + 3];

                    rewards.Add(qr);
                }
            }
            return rewards;
        }

        /// <summary>
        /// Get the objective flag for the specified quest.
        /// </summary>
        /// <param name="quest">quest identifier</param>
        /// <returns>quest objective flag</returns>
        public static Int32 getQuestObjectiveFlag(Int32 quest)
        {
            // Returns the flag of the first pair whose quest matches. For example,
            // TUTORIAL_GOTO_CASTLE_SCREEN (9) gives GOTO_CASTLE_SCREEN (10004). A quest with no
            // flag returns -1.
            for (int i = 0; i < questToStatusFlagMapping.Length / 2; i++)
            {
                if (questToStatusFlagMapping[i * 2] == quest)
                {
                    return questToStatusFlagMapping[i * 2 + 1];
                }
            }
            return -1;
        }

        /// <summary>
        /// Get the quest associated with the objective status flag.
        /// </summary>
        /// <param name="objective">objective bit flag</param>
        /// <returns>associated quest identifier</returns>
        public static int getQuestFromObjectiveFlag(int objective)
        {
            // The reverse lookup: it matches on the odd (flag) entries and returns the paired
            // quest. An unknown flag gives -1, the same value as NO_QUEST.
            for (int i = 0; i < questToStatusFlagMapping.Length / 2; i++)
            {
                if (questToStatusFlagMapping[i * 2 + 1] == objective)
                {
                    return questToStatusFlagMapping[i * 2];
                }
            }
            return -1;
        }

        /// <summary>
        /// Tutorial Stuff.
        /// </summary>
        public const Int32 NO_QUEST = -1;
        /// <summary>
        /// Quest ids do not run in sequence: 3, 8 and 12 are not defined here.
        /// ENDTUTORIAL_ACHIEVE_VETERAN3 (16) is declared further down.
        /// </summary>
        public const Int32 TUTORIAL_BUILD_APPLE_FARM = 1;
        public const Int32 TUTORIAL_BUILD_WOODCUTTER = 2;
        public const Int32 TUTORIAL_RESEARCH_ARTS = 4;
        public const Int32 TUTORIAL_GOTO_HONOUR_TAB = 5;
        public const Int32 TUTORIAL_RANK_SCREEN_PROMOTE = 6;
        public const Int32 TUTORIAL_PLAY_WOODSMANSHIP_CARD = 7;
        public const Int32 TUTORIAL_GOTO_CASTLE_SCREEN = 9;
        public const Int32 TUTORIAL_ENCLOSED_CASTLE = 10;
        public const Int32 TUTORIAL_PLAY_COMPLETE_CASTLE_CARD = 11;
        public const Int32 TUTORIAL_CARD_POINTS = 13;
        public const Int32 TUTORIAL_INCREASING_POPULARITY = 14;
        public const Int32 ENDTUTORIAL_SCOUT_A_RESOURCE_PILE = 15;
        /// <summary>
        /// Reward types start at 20000, which keeps them apart from both quest ids and objective
        /// flags.
        /// </summary>
        public const Int32 REWARD_TYPE_RESOURCE = 20000;
        public const Int32 REWARD_TYPE_GOLD = 20001;
        public const Int32 REWARD_TYPE_HONOUR = 20002;
        public const Int32 REWARD_TYPE_RESEARCH_POINT = 20003;
        public const Int32 REWARD_TYPE_CARD = 20004;
        public const Int32 REWARD_TYPE_CUSTOM_TUTORIAL_INCOMING_ATTACK = 20005;
        public const Int32 REWARD_TYPE_CARD_POINTS = 20006;

        public const Int32 ENDTUTORIAL_ACHIEVE_VETERAN3 = 16;

        /// <summary>
        /// No table row uses this type, and getQuestRewards has no text case for it.
        /// </summary>
        public const Int32 REWARD_TYPE_FAITH_POINTS = 20007;
    }
}
