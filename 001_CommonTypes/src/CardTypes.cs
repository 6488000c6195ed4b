using System;

namespace CommonTypes
{
    public class CardTypes
    {
        // Castle construction card and the factor it applies to construction times (inferred).
        public const int CARDTYPE_CASTLE_CONSTRUCTION = 0x1101;
        public const double CASTLE_CONSTRUCTION_CARD_FACTOR = 0.5;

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
