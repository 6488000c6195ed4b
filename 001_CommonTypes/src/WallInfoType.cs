/*
 * Codes for parish wall entries. The destroyed codes 10 to 18 and the attacked codes 20 to 28
 * follow the same camp order, so each attacked code equals its destroyed code plus 10. For
 * example, CAMPDESTROYED_AI_PIG 14 pairs with CAMPATTACKED_AI_PIG 24.
 */
namespace CommonTypes
{
	public class WallInfoType
	{
		public const int RESOURCES_DONATED = 1;	// obsolete
		public const int BUILDING_UPGRADED = 2;

		public const int CAMPDESTROYED_BANDIT = 10;
		public const int CAMPDESTROYED_WOLFCAMP = 11;
		public const int CAMPDESTROYED_AI_RAT = 12;
		public const int CAMPDESTROYED_AI_SNAKE = 13;
		public const int CAMPDESTROYED_AI_PIG = 14;
		public const int CAMPDESTROYED_AI_WOLF = 15;
		public const int CAMPDESTROYED_AI_SMALL_PALADIN = 16;
		public const int CAMPDESTROYED_AI_MEDIUM_PALADIN = 17;
		public const int CAMPDESTROYED_AI_TREASURE_CASTLE = 18;

		/// <summary>
		/// The wolf entry is named CAMPATTACKED_WOLFLAIR here but CAMPDESTROYED_WOLFCAMP above,
		/// although both fill the second slot of their block.
		/// </summary>
		public const int CAMPATTACKED_BANDIT = 20;
		public const int CAMPATTACKED_WOLFLAIR = 21;
		public const int CAMPATTACKED_AI_RAT = 22;
		public const int CAMPATTACKED_AI_SNAKE = 23;
		public const int CAMPATTACKED_AI_PIG = 24;
		public const int CAMPATTACKED_AI_WOLF = 25;
		public const int CAMPATTACKED_AI_SMALL_PALADIN = 26;
		public const int CAMPATTACKED_AI_MEDIUM_PALADIN = 27;
		public const int CAMPATTACKED_AI_TREASURE_CASTLE = 28;

		public const int FLAG_CAPTURED = 30;
		public const int FLAG_LOST = 31;

		/// <summary>
		/// No constant in this class has the value 41, so the church-related codes jump from 40 to
		/// 42.
		/// </summary>
		public const int BLESSES_PARISH = 40;
		public const int INFLUENCE_ELECTION = 42;
		public const int INQUISITION = 43;
		public const int RESTORATION = 44;

		public const int JOINS_PARISH = 50;
		public const int RANK_PROMOTION = 51;
		public const int ELECTED_STEWARD = 52;
		public const int ELECTED_SHERIFF = 53;
		public const int ELECTED_GOVERNOR = 54;
		public const int ELECTED_KING = 55;
	
		public const int DONATE_DATA_LINE = -10;
	}
}
