using System;

namespace CommonTypes
{
    public class CardTypes
    {
        // Castle construction card and the factor it applies to construction times (inferred).
        public const int CARDTYPE_CASTLE_CONSTRUCTION = 0x1101;
        public const double CASTLE_CONSTRUCTION_CARD_FACTOR = 0.5;

        // Battle cards read by CastleCombat from the cards in play (inferred ids).
        public const int CARDTYPE_EXPERT_TURRETS = 0x1102;
        public const int CARDTYPE_EXPERT_TUNNELLING = 0x1103;
        public const int CARDTYPE_CALL_TO_ARMS = 0x1104;
        public const int CARDTYPE_REUSE_PITS = 0x1105;
        public const int CARDTYPE_SALLY_FORTH = 0x1106;
        public const int CARDTYPE_LAST_STAND = 0x1107;
        public const int CARDTYPE_SURPRISE_ATTACK = 0x1108;
        public const int CARDTYPE_SAPPERS = 0x1109;

        /// <summary>
        /// A card id in play is its type id; no card (0 or negative) gives 0.
        /// </summary>
        public static int getCardType(int card)
        {
            return card > 0 ? card : 0;
        }

        /// <summary>
        /// The construction time factor from the cards held: the card's factor while a castle
        /// construction card has not expired, else 1.
        /// </summary>
        public static double getCastleConstructionSpeed(CardData cardData)
        {
            if (cardData == null)
                return 1.0;
            for (int i = 0; i < cardData.cards.Length; i++)
            {
                bool live = i >= cardData.cardsExpiry.Length || cardData.cardsExpiry[i] > DateTime.Now;
                if (getCardType(cardData.cards[i]) == CARDTYPE_CASTLE_CONSTRUCTION && live)
                    return CASTLE_CONSTRUCTION_CARD_FACTOR;
            }
            return 1.0;
        }

        public static string getDescriptionFromCard(int card)
        {
            int type = getCardType(card);
            return SK.Text("CARD_DESCRIPTION_" + type, "Card " + type);
        }
    }
}
