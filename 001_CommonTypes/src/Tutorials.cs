/*
 * Maps tutorial stage codes to quest ids and to the stage that follows, and returns the
 * English-based header, body and reward text for each stage. Stage codes are plain int constants.
 * tutorialOrdering fixes the sequence that getNextTutorial walks. tutorialQuests pairs stages with
 * quest ids, so getTutorialQuest and getQuestsTutorialStage can look up in either direction. Each
 * text method switches on a stage code and passes a key plus English text to SK.Text, returning an
 * empty string for codes it does not list.
 */
namespace CommonTypes
{
	public class Tutorials
	{   // the data is a concatenated array of tutorial stage, quest id pairs
		/// <summary>
		/// Both lookups step through this array in pairs, Length / 2 of them, so it must keep an
		/// even length; a trailing odd element would never be read. Stages with no quest, such as
		/// STAGE_WELCOME_MESSAGE, STAGE_VISIT_VILLAGE_TAB, STAGE_MAP_MOVE and STAGE_AN_ATTACK, are
		/// absent. For these stages getTutorialQuest yields -1.
		/// </summary>
		private static int[] tutorialQuests = new int []{2, 1,
														 3, 2,
														 5, 4,
														 6, 5,
														 7, 6,
														 102, 13,
														 8, 7,
														 103, 14,
														 10, 9,
														 11, 10,
														 12, 11};
		
		/// <summary>
		/// This is the value getNextTutorial returns when no further stage exists. It also fills
		/// the last two slots of tutorialOrdering.
		/// </summary>
		public const int STAGE_TUTORIAL_COMPLETE		= -1;
		public const int STAGE_STARTING_POINT			= 0;
		public const int STAGE_WELCOME_MESSAGE			= 1;
		public const int STAGE_QUESTS_APPLE_FARM		= 2;
		public const int STAGE_QUESTS_WOODCUTTER		= 3;
		public const int STAGE_QUESTS_RESEARCH_ARTS		= 5;
		public const int STAGE_QUESTS_HONOUR_TAB		= 6;
		public const int STAGE_QUESTS_PROMOTE			= 7;
		public const int STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD	= 8;
		public const int STAGE_QUESTS_CASTLE_SCREEN 	= 10;
		public const int STAGE_QUESTS_ENCLOSE_KEEP 		= 11;
		public const int STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD 		= 12;
		/// <summary>
		/// This stage is not in tutorialOrdering or tutorialQuests. getTutorialBodyText is the only
		/// text method that handles it.
		/// </summary>
		public const int STAGE_TUTORIAL_END				= 65;
		/// <summary>
		/// The sequence is set by position in tutorialOrdering, not by numeric value, so these
		/// 100-range stages slot in between the lower-numbered ones.
		/// </summary>
		public const int STAGE_VISIT_VILLAGE_TAB		= 100;
		public const int STAGE_CLAIMING_YOUR_REWARD		= 101;
		public const int STAGE_QUESTS_CARD_POINTS		= 102;
		public const int STAGE_QUESTS_INCREASE_POPULARITY = 103;
		public const int STAGE_QUESTS_PREMIUM_EXPLANATION		= 110;
		public const int STAGE_AN_ATTACK				= 104;
		public const int STAGE_MAP_MOVE					= 105;
		/// <summary>
		/// These negative codes appear in neither table, so the lookups here treat them as unknown
		/// stages. END_TUTORIAL_POPUP is the only one with header and body text.
		/// </summary>
		public const int ADVANCE_TUTORIAL				= -2;
		public const int COMPLETE_TUTORIAL				= -3;
		public const int RESTART_TUTORIAL				= -4;
		public const int RESUME_TUTORIAL				= -5;
		public const int END_TUTORIAL_POPUP				= -100;
			

		/// <summary>
		/// get the next tutorial stage from the current one, return -1 if no next stage
		/// </summary>
		public static int getNextTutorial(int currentTutorial)
		{
			// Stage 0 is not in the ordering itself, so it is mapped directly to the first entry,
			// STAGE_WELCOME_MESSAGE.
			if (currentTutorial == Tutorials.STAGE_STARTING_POINT)
				return Tutorials.tutorialOrdering[0];
			
			// The loop stops one short of the end, so i+1 always stays in range. It returns the
			// stage after the first match, for example 102 (CARD_POINTS) gives 103
			// (INCREASE_POPULARITY).
			for (int i = 0; i < (Tutorials.tutorialOrdering.Length-1) ; i++)
			{
				if (Tutorials.tutorialOrdering[i] == currentTutorial)
					return Tutorials.tutorialOrdering[i+1];
			}
			// STAGE_CLAIMING_YOUR_REWARD (101) is not in tutorialOrdering, so it can only advance
			// through this special case, which leads to STAGE_QUESTS_WOODCUTTER.
			if (currentTutorial == Tutorials.STAGE_CLAIMING_YOUR_REWARD)
				return Tutorials.STAGE_QUESTS_WOODCUTTER;
			// Any other code lands here, including STAGE_TUTORIAL_END (65) and the negative codes.
			return Tutorials.STAGE_TUTORIAL_COMPLETE;
		}

		/// <summary>
		/// Checks the stage slots, which sit at even indices, and returns the quest id in the
		/// following odd slot. For example, stage 8 gives quest 7, and stage 103 gives quest 14.
		/// </summary>
		public static int getTutorialQuest(int tutorialStage)
		{
			for (int i = 0; i < (Tutorials.tutorialQuests.Length / 2) ; i++)
			{
				if  (Tutorials.tutorialQuests[i * 2] == tutorialStage)
					return Tutorials.tutorialQuests[i * 2 + 1];
			}
		
			// Returned for any stage without a paired quest, for example STAGE_WELCOME_MESSAGE.
			return -1;
		}

		/// <summary>
		/// This is the reverse of getTutorialQuest. It checks the quest ids at odd indices and
		/// returns the stage just before the match, for example quest 13 gives stage 102.
		/// </summary>
		public static int getQuestsTutorialStage(int quest)
		{
			for (int i = 0; i  < (Tutorials.tutorialQuests.Length / 2) ; i++)
			{
				if  (Tutorials.tutorialQuests[i * 2 + 1] == quest)
					return Tutorials.tutorialQuests[i * 2];
			}
			
			// Returned for quest ids that do not belong to any tutorial stage.
			return -1;
		}
		#region Textual UI



		/// <summary>
		/// getNextTutorial walks this array in order. STAGE_AN_ATTACK is followed by two
		/// STAGE_TUTORIAL_COMPLETE entries. So the stage after STAGE_AN_ATTACK is -1, and looking
		/// up -1 again finds its first occurrence and returns -1. STAGE_CLAIMING_YOUR_REWARD,
		/// STAGE_TUTORIAL_END and STAGE_QUESTS_PREMIUM_EXPLANATION are not listed here.
		/// </summary>
		public static int[] tutorialOrdering =  new int []{
															STAGE_WELCOME_MESSAGE, 
															STAGE_VISIT_VILLAGE_TAB, 
															STAGE_MAP_MOVE, 
															STAGE_QUESTS_APPLE_FARM, 
															STAGE_QUESTS_WOODCUTTER,
															STAGE_QUESTS_RESEARCH_ARTS, 
															STAGE_QUESTS_HONOUR_TAB,
															STAGE_QUESTS_PROMOTE, 
															STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD,
															STAGE_QUESTS_CARD_POINTS, 
															STAGE_QUESTS_INCREASE_POPULARITY,
															STAGE_QUESTS_CASTLE_SCREEN,
															STAGE_QUESTS_ENCLOSE_KEEP,
															STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD,
															STAGE_AN_ATTACK, STAGE_TUTORIAL_COMPLETE,
															STAGE_TUTORIAL_COMPLETE
														  };
		
		/// <summary>
		/// Covers every stage in tutorialOrdering except STAGE_TUTORIAL_COMPLETE, plus
		/// STAGE_CLAIMING_YOUR_REWARD and END_TUTORIAL_POPUP.
		/// </summary>
		public static string getTutorialHeaderText(int tutorialID) {
			switch (tutorialID) {
				case STAGE_WELCOME_MESSAGE:
					return SK.Text("TUTORIAL_HEADER_WELCOME_MESSAGE", "Your Trusted Advisor");
				case STAGE_VISIT_VILLAGE_TAB:
					return SK.Text("TUTORIAL_HEADER_VISIT_VILLAGE_TAB", "Your Village");
				case STAGE_MAP_MOVE:
					return SK.Text("TUTORIAL_HEADER_MAP_MOVE", "Moving (scrolling) around the map");
				case STAGE_QUESTS_APPLE_FARM:
					return SK.Text("TUTORIAL_HEADER_APPLE_FARM", "Feeding the Peasants");
				case STAGE_CLAIMING_YOUR_REWARD:
					return SK.Text("TUTORIAL_HEADER_CLAIMING_YOUR_REWARD", "Claiming your reward");
				case STAGE_QUESTS_WOODCUTTER:
					return SK.Text("TUTORIAL_HEADER_WOODCUTTER", "Wood needed");
				case STAGE_QUESTS_RESEARCH_ARTS:
					return SK.Text("TUTORIAL_HEADER_RESEARCH_ARTS", "Research");
				case STAGE_QUESTS_HONOUR_TAB:
					return SK.Text("TUTORIAL_HEADER_HONOUR_TAB", "Honour");
				case STAGE_QUESTS_PROMOTE:
					return SK.Text("TUTORIAL_HEADER_PROMOTE", "Promotion");
				case STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD:
					return SK.Text("TUTORIAL_HEADER_PLAY_ORCHARD_CARD", "Strategy Cards");
				case STAGE_QUESTS_CARD_POINTS:
					return SK.Text("TUTORIAL_HEADER_CARD_POINTS", "Card Points");
				case STAGE_QUESTS_INCREASE_POPULARITY:
					return SK.Text("TUTORIAL_HEADER_INCREASE_POPULARITY", "Increasing popularity");
				case STAGE_QUESTS_CASTLE_SCREEN:
					return SK.Text("TUTORIAL_HEADER_CASTLE_SCREEN", "Your Castle");
				case STAGE_QUESTS_ENCLOSE_KEEP:
					return SK.Text("TUTORIAL_HEADER_ENCLOSE_KEEP", "Enclosing the Keep");
				case STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD:
					return SK.Text("TUTORIAL_HEADER_PLAY_COMPLETE_CASTLE_CARD", "Castle Complete");
				case STAGE_AN_ATTACK:
					return SK.Text("TUTORIAL_HEADER_AN_ATTACK", "An Attack!...");
				case END_TUTORIAL_POPUP:
					return SK.Text("TUTORIAL_HEADER_END_TUTORIAL_POPUP", "Exit tutorial confirm");

			}

			// Reached for STAGE_TUTORIAL_END, STAGE_TUTORIAL_COMPLETE, STAGE_STARTING_POINT and
			// any other code not listed above.
			return "";

		}

		/// <summary>
		/// Covers the same stages as the header method, plus STAGE_TUTORIAL_END. Most bodies
		/// consist of two separately keyed paragraphs joined by a blank line. STAGE_MAP_MOVE and
		/// STAGE_TUTORIAL_END use a single key each.
		/// </summary>
		public static string getTutorialBodyText(int tutorialID) {

			switch (tutorialID) {
				case STAGE_WELCOME_MESSAGE:
					// Each paragraph goes through SK.Text under its own key, and the newlines are
					// added outside the call. Because of this, the separator is not part of any
					// keyed string.
					return SK.Text("TUTORIAL_BODY_WELCOME_MESSAGE_1", "Welcome Sire, I am here to show you a few basics of the game.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_BODY_WELCOME_MESSAGE_2", "As I am an important person, following my advice will bring you many big rewards that will get your kingdom off to a flying start.");
				case STAGE_QUESTS_APPLE_FARM:
					return SK.Text("TUTORIAL_BODY_APPLE_FARM_1", "We have a little food in our granary, but none being produced. We need to place an apple farm near our granary.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_BODY_APPLE_FARM_2", "Click on the food buildings icon on the build control and select and build an apple farm.");
				case STAGE_QUESTS_WOODCUTTER:
					return SK.Text("TUTORIAL_QUESTS_WOODCUTTER_1", "If we plan to construct more buildings in our village then we will need to increase supplies of both wood and stone.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_QUESTS_WOODCUTTER_2", "Build 1 woodcutter near the trees and 1 quarry on the stone to claim your next reward.");
				case STAGE_QUESTS_RESEARCH_ARTS:
					return SK.Text("TUTORIAL_QUESTS_RESEARCH_ARTS_1", "There are 100's of areas that in time you will be able to research Sire, and your skill and wisdom will be needed in spending your valuable research points.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_QUESTS_RESEARCH_ARTS_2", "For now, please go and research Arts one level to claim your next reward.");
				case STAGE_CLAIMING_YOUR_REWARD:
					return SK.Text("TUTORIAL_BODY_CLAIMING_YOUR_REWARD_1", "Well done Sire. Your granary stocks are on the up!")
						+ "\n\n"
						+ SK.Text("TUTORIAL_BODY_CLAIMING_YOUR_REWARD_2", "Claim your first reward at the quests screen.");
				case STAGE_VISIT_VILLAGE_TAB:
					return SK.Text("TUTORIAL_BODY_VISIT_VILLAGE_TAB_1", "Your village is shown on the map above. It sits inside the boundary of your 'Parish'.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_BODY_VISIT_VILLAGE_TAB_2", "Let's go to your village by clicking on the village tab at the top.");
				case STAGE_MAP_MOVE:
					return SK.Text("TUTORIAL_BODY_MAP_MOVE_1", "To move around the map, click and hold the left mouse button while moving the mouse. Try it now...");
				case STAGE_QUESTS_HONOUR_TAB:
					return SK.Text("TUTORIAL_QUESTS_HONOUR_TAB_1", "To rise in rank and gain status in the kingdom, you must gain honour Sire.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_QUESTS_HONOUR_TAB_2", "One way to gain honour is by having a high popularity. Open the honour control to see how much you are gaining a day from your popularity. ");
				case STAGE_QUESTS_PROMOTE:
					return SK.Text("TUTORIAL_QUESTS_PROMOTE_1", "As you can see your Arts research has increased your daily honour multiplier, how clever of you Sire.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_QUESTS_PROMOTE_2", "Now I feel it's time for you to go up in the world. Click on the rank icon and see if you have enough honour to promote yourself to the heady rank of 'Bumpkin'. ");
				case STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD:
					return SK.Text("TUTORIAL_QUESTS_PLAY_ORCHARD_CARD_1", "Let's play your Strategy Card to see how effective it is.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_QUESTS_PLAY_ORCHARD_CARD_2", "Click on the 'Show All Cards' symbol and play the 'Woodsmanship' card you just received.");
				case STAGE_QUESTS_CARD_POINTS:
					return SK.Text("TUTORIAL_QUESTS_CARD_POINTS_1", "Card points are only usually collected from trading in a set of 5 cards, but once you have them you can use them to select the exact card you want.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_QUESTS_CARD_POINTS_2", "Go to a card screen, select 'Swap Cards', then 'Get Cards' and buy a 'Small Wood Haul' card.");
				case STAGE_QUESTS_INCREASE_POPULARITY:
					return SK.Text("TUTORIAL_QUESTS_INCREASE_POPULARITY_1", "I have one more lesson to teach you on managing your village and that is popularity. Simply put the more popular you are the quicker peasants will come to your village, and the more unpopular you are, the quicker they will leave.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_QUESTS_INCREASE_POPULARITY_2", "Let's increase your popularity by lowering the tax rate. Click on the popularity control and lower the rate to a 'Small Bribe'. ");
				case STAGE_QUESTS_CASTLE_SCREEN:
					return SK.Text("TUTORIAL_QUESTS_CASTLE_SCREEN_1", "Now I need to teach you how to build your castle my Lord.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_QUESTS_CASTLE_SCREEN_2", "Go to the castle screen to claim a reward.");
				case STAGE_QUESTS_ENCLOSE_KEEP:
					return SK.Text("TUTORIAL_QUESTS_ENCLOSE_KEEP_1", "Later in the game if your keep is not enclosed your popularity will suffer, not to mention that your defences will have a big hole in them!")
						+ "\n\n"
						+ SK.Text("TUTORIAL_QUESTS_ENCLOSE_KEEP_2", "Go to the wooden structures part of the castle build screen and place wooden walls to enclose your castle.");
				case STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD:
					return SK.Text("TUTORIAL_QUESTS_PLAY_COMPLETE_CASTLE_CARD_1", "There are rumours of trouble in the land my liege, it would be a good idea to get our simple castle defences finished.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_QUESTS_PLAY_COMPLETE_CASTLE_CARD_2", "You can see how long the current castle will take to build on the castle build panel. Let's shorten that time by playing the 'Castle Designer' card I just awarded you.");
				case STAGE_AN_ATTACK:
					return SK.Text("TUTORIAL_BODY_AN_ATTACK_1", "Oh my, we appear to be under attack Sire! I will now need to run away.")
						+ "\n\n"
						+ SK.Text("TUTORIAL_BODY_AN_ATTACK_2", "Your new castle will hold my Lord and in the meanwhile I will leave you with a new challenge, 'Quests'. Go to the Quest screen and select which task you will next complete to bring great rewards to your kingdom.  Fare thee well Sire...");
				case END_TUTORIAL_POPUP:
					return SK.Text("TUTORIAL_BODY_END_TUTORIAL_POPUP_1", "Are you sure you want to do this Sire?")
						+ "\n\n"
						+ SK.Text("TUTORIAL_BODY_END_TUTORIAL_POPUP_2", "You will miss out on the many big rewards and advantages that following my advice brings?  ");
				// This is the only text method with a case for this stage.
				case STAGE_TUTORIAL_END:
					return SK.Text("TUTORIAL_STAGE_TUTORIAL_END", "The end of the tutorial!");

			}
			// Reached for any code not listed, including STAGE_TUTORIAL_COMPLETE and the negative
			// codes other than END_TUTORIAL_POPUP.
			return "";

		}

		/// <summary>
		/// Covers exactly the eleven stages that have a quest in tutorialQuests. Stages without a
		/// quest, as well as STAGE_CLAIMING_YOUR_REWARD, fall through to the empty string.
		/// </summary>
		public static string getTutorialRewardText(int tutorialID) {
			switch (tutorialID) {
				case STAGE_QUESTS_APPLE_FARM:
					return SK.Text("TUTORIAL_REWARD_APPLE_FARM", "More apples for the granary, splendid. Later this will let you increase your ration level, which in turn will boost your village's popularity.");
				// The parentheses around these case labels do not change the constant being
				// matched.
				case (STAGE_QUESTS_WOODCUTTER):
					return SK.Text("TUTORIAL_REWARD_WOODCUTTER", "Here are some more building supplies for you, as you progress through the game you will need these 2 vital resources, to build not just your village, but also your castle.");
				case (STAGE_QUESTS_RESEARCH_ARTS):
					return SK.Text("TUTORIAL_REWARD_RESEARCH_ARTS", "I have given you your research point back, I know how much players value them! With your new Arts research in place however your honour will increase more quickly and honour is what I want to talk about next.");
				case (STAGE_QUESTS_HONOUR_TAB):
					return SK.Text("TUTORIAL_REWARD_HONOUR_TAB", "More honour Sire, that's what I advise you need as a budding Lord. There are many other ways to get it, such as holding banquets, fighting well, helping the parish, but that's all for later... ");
				case (STAGE_QUESTS_PROMOTE):
					return SK.Text("TUTORIAL_REWARD_PROMOTE", "Bumpkin eh, well I am impressed, you certainly outrank me now. Each promotion will give you a new ration of research points to spend, as well as opening up new options and researches to you. For now however here is a valuable Strategy Card as a reward.");
				case (STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD):
					return SK.Text("TUTORIAL_REWARD_PLAY_ORCHARD_CARD", "Strategy Cards are really powerful and there are 100's of types that affect all areas of the game. You will get free cards as you go through the game, but you can always buy more at any time. As a reward I have given you some card points for you to trade in.");
				case (STAGE_QUESTS_CARD_POINTS):
					return SK.Text("TUTORIAL_REWARD_CARD_POINTS", "Premium Tokens give you many great advantages whilst you play such as build and research queues. They also give you many big benefits whilst you are offline, automatically sending out your traders, armies and recruiting soldiers to your cause. This token is now in play and will let you try Premium for 2 days.");
				case (STAGE_QUESTS_INCREASE_POPULARITY):
					return SK.Text("TUTORIAL_REWARD_INCREASE_POPULARITY", "Well if you are going to bribe your peasants you are going to need all the gold you can get! I would advise you to put your taxes back up again by the way!");
				case (STAGE_QUESTS_CASTLE_SCREEN):
					return SK.Text("TUTORIAL_REWARD_CASTLE_SCREEN", "Right now you should concentrate on putting up a simple wooden defence. Wooden castles aren't as strong but they are much quicker to build.");
				case (STAGE_QUESTS_ENCLOSE_KEEP):
					return SK.Text("TUTORIAL_REWARD_ENCLOSE_KEEP", "As a reward I have given you a 'Castle designer' card. This will be very useful for your next task. Over time you will discover that there are many other types of strategy cards and that the skill lies in deciding when is the most advantageous time to play them.");
				case (STAGE_QUESTS_PLAY_COMPLETE_CASTLE_CARD):
					return SK.Text("TUTORIAL_REWARD_PLAY_COMPLETE_CASTLE_CARD", "Over time your castle will grow into a mighty stronghold, but for now these fortifications should see you safe for a while. Don't forget you can also research a few castle upgrades as well, if you want to be doubly sure of your safety!");

			}
			// Returned for the welcome, village, map, claim, attack, end and popup codes, and for
			// any unknown code.
			return "";

		}
		#endregion
	}
}
