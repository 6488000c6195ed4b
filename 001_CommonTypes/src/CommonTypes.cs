/*
 * Defines the game's data records, most marked [Serializable], plus a few helpers that hold logic.
 * AvatarData stores appearance as per-slot item indices and colours packed into ARGB ints. Its
 * Color properties convert those ints, the get...ColourRange methods pick a static palette from
 * the slot's current item index, and validateColours uses both to reset any colour outside its
 * palette. FactionData packs a flag design and four colour IDs into one int, then turns that int
 * into a ColorMap array that swaps five fixed source colours for palette entries. HouseVoteData
 * looks a faction up in its vote lists, and the remaining classes, including the _ReturnType
 * result records, only hold fields.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
    /// <summary>
    /// Avatar appearance. Each slot holds an item index chosen by the caller, and each coloured
    /// slot also holds a colour as a packed ARGB int. The static arrays are the palettes that
    /// decide which colours validateColours keeps.
    /// </summary>
    [Serializable]
    public class AvatarData	
    {	
    	/// <summary>
    	/// Palette returned for slots whose current item index marks a metal piece (see the range
    	/// methods below). It is public, static and not readonly, so writing into it changes the
    	/// allowed colours for every instance.
    	/// </summary>
    	static public System.Drawing.Color[] MetalColours = new System.Drawing.Color[] 
	    { System.Drawing.Color.FromArgb(190, 195, 200),		
		    System.Drawing.Color.FromArgb(115, 130, 140),		
		    System.Drawing.Color.FromArgb(60, 65, 70),		
		    System.Drawing.Color.FromArgb(200, 195, 190),		
		    System.Drawing.Color.FromArgb(135, 130, 115),		
		    System.Drawing.Color.FromArgb(70, 65, 60),		
		    System.Drawing.Color.FromArgb(175, 125, 120),		
		    System.Drawing.Color.FromArgb(125, 80, 75),		
		    System.Drawing.Color.FromArgb(195, 180, 130),		
		    System.Drawing.Color.FromArgb(150, 140, 85),		
		    System.Drawing.Color.FromArgb(130, 155, 125),		
		    System.Drawing.Color.FromArgb(90, 115, 85), 		
		    System.Drawing.Color.FromArgb(115, 140, 165), 		
		    System.Drawing.Color.FromArgb(75, 100, 125), 		
		    System.Drawing.Color.FromArgb(185, 145, 115), 		
		    System.Drawing.Color.FromArgb(140, 100, 75) 		
	    };	
    	/// <summary>
    	/// Only palette offered for hair; validateColours falls back to HairColours[4].
    	/// </summary>
    	static public System.Drawing.Color[] HairColours = new System.Drawing.Color[] 
	    {	System.Drawing.Color.FromArgb(45, 45, 40), 	
		    System.Drawing.Color.FromArgb(200, 200, 190), 	
		    System.Drawing.Color.FromArgb(220, 180, 80), 	
		    System.Drawing.Color.FromArgb(180, 80, 10),	
		    System.Drawing.Color.FromArgb(155, 120, 90),	
		    System.Drawing.Color.FromArgb(90, 60, 40)		
	    };	
    	/// <summary>
    	/// Only palette offered for the body; validateColours falls back to SkinColours[0].
    	/// </summary>
    	static public System.Drawing.Color[] SkinColours = new System.Drawing.Color[] 
	    {	System.Drawing.Color.FromArgb(220, 200, 165), 	
		    System.Drawing.Color.FromArgb(180, 165, 115), 	
		    System.Drawing.Color.FromArgb(195, 155, 125), 	
		    System.Drawing.Color.FromArgb(160, 120, 90), 	
		    System.Drawing.Color.FromArgb(140, 110, 60),	
		    System.Drawing.Color.FromArgb(95, 80, 55)		
	    };	
    	/// <summary>
    	/// Weapon palette. Its seven entries are identical to the first seven entries of
    	/// NormalColours, so any weapon colour would also pass a NormalColours check.
    	/// </summary>
    	static public System.Drawing.Color[] NaturalColours = new System.Drawing.Color[] 
	    {	System.Drawing.Color.FromArgb(215, 210, 205), 	
		    System.Drawing.Color.FromArgb(95, 95, 95), 	
		    System.Drawing.Color.FromArgb(30, 30, 30), 	
		    System.Drawing.Color.FromArgb(160, 125, 90), 	
		    System.Drawing.Color.FromArgb(115, 90, 80), 	
		    System.Drawing.Color.FromArgb(95, 85, 60),	
		    System.Drawing.Color.FromArgb(90, 50, 45)		
	    };	
    	/// <summary>
    	/// Default palette for cloth slots, 26 entries. The first seven repeat NaturalColours and
    	/// the rest add brighter dyes.
    	/// </summary>
    	static public System.Drawing.Color[] NormalColours = new System.Drawing.Color[] 
	    {	System.Drawing.Color.FromArgb(215, 210, 205), 	
		    System.Drawing.Color.FromArgb(95, 95, 95), 	
		    System.Drawing.Color.FromArgb(30, 30, 30), 	
		    System.Drawing.Color.FromArgb(160, 125, 90), 	
		    System.Drawing.Color.FromArgb(115, 90, 80), 	
		    System.Drawing.Color.FromArgb(95, 85, 60),	
		    System.Drawing.Color.FromArgb(90, 50, 45),		
		    System.Drawing.Color.FromArgb(250, 185, 65), 	
		    System.Drawing.Color.FromArgb(220, 110, 30), 	
		    System.Drawing.Color.FromArgb(170, 55, 50), 	
		    System.Drawing.Color.FromArgb(40, 130, 165), 	
		    System.Drawing.Color.FromArgb(55, 75, 145), 	
		    System.Drawing.Color.FromArgb(65, 140, 70), 	
		    System.Drawing.Color.FromArgb(215, 120, 205), 	
		    System.Drawing.Color.FromArgb(105, 75, 120), 	
		    System.Drawing.Color.FromArgb(40, 70, 5), 		
		    System.Drawing.Color.FromArgb(235, 145, 195), 	
		    System.Drawing.Color.FromArgb(250, 230, 70), 	
		    System.Drawing.Color.FromArgb(30, 65, 175), 	
		    System.Drawing.Color.FromArgb(35, 125, 100), 	
		    System.Drawing.Color.FromArgb(200, 35, 10), 	
		    System.Drawing.Color.FromArgb(85, 45, 155), 	
		    System.Drawing.Color.FromArgb(150, 65, 145), 	
		    System.Drawing.Color.FromArgb(25, 185, 190), 	
		    System.Drawing.Color.FromArgb(105, 155, 50), 	
		    System.Drawing.Color.FromArgb(175, 190, 30) 	
	    };	
    	/// <summary>
    	/// Item indices per slot. tabard, head and weapon start at -1, which none of the range
    	/// methods tests for, so those slots begin on NormalColours or NaturalColours.
    	/// </summary>
    	public bool male = true;
        public int floor;
		public int body;
		public int legs;
		public int feet;
		public int torso;
		public int tabard = -1;
		public int arms;
		public int hands;
		public int shoulder;
		public int face;
		public int hair;
		public int head = -1;
		public int weapon = -1;
		/// <summary>
		/// Each colour holds Color.ToArgb output. The starting value equals no palette entry,
		/// because every palette colour is built with FromArgb(r, g, b) and so has alpha 255, while
		/// this int's top byte is 0x12. As a result, validateColours replaces every colour of a
		/// freshly constructed instance.
		/// </summary>
		public int bodyColour = 0x12345678;
		public int legsColour = 0x12345678;
		public int feetColour = 0x12345678;
		public int torsoColour = 0x12345678;
		public int tabardColour = 0x12345678;
		public int armsColour = 0x12345678;
		public int handsColour = 0x12345678;
		public int shouldersColour = 0x12345678;
		public int hairColour = 0x12345678;
		public int headColour = 0x12345678;
		public int weaponColour = 0x12345678;

        /// <summary>
        /// Copies all 25 instance fields one by one into a new instance. All of them are value
        /// types, so the copy shares nothing with the source; the static palettes belong to the
        /// type and are not copied. A field added to the class must be added here too, or clones
        /// keep that field's initial value.
        /// </summary>
        public AvatarData clone()
        {
            AvatarData ad = new AvatarData();
            ad.male = male;
            ad.floor = floor;
            ad.body = body;
            ad.legs = legs;
            ad.feet = feet;
            ad.torso = torso;
            ad.tabard = tabard;
            ad.arms = arms;
            ad.hands = hands;
            ad.shoulder = shoulder;
            ad.face = face;
            ad.hair = hair;
            ad.head = head;
            ad.weapon = weapon;
            ad.bodyColour = bodyColour;
            ad.legsColour = legsColour;
            ad.feetColour = feetColour;
            ad.torsoColour = torsoColour;
            ad.tabardColour = tabardColour;
            ad.armsColour = armsColour;
            ad.handsColour = handsColour;
            ad.shouldersColour = shouldersColour;
            ad.hairColour = hairColour;
            ad.headColour = headColour;
            ad.weaponColour = weaponColour;
            return ad;
        }

        /// <summary>
        /// Each colour property wraps its int field. The getter rebuilds a Color from the packed
        /// ARGB value, and the setter stores value.ToArgb(). A named colour such as Color.Red
        /// therefore comes back as an unnamed Color with the same ARGB.
        /// </summary>
        public System.Drawing.Color BodyColour
		{
            get { return System.Drawing.Color.FromArgb(bodyColour); }
            set { bodyColour = value.ToArgb(); }
        }
         public System.Drawing.Color LegsColour
		{
            get { return System.Drawing.Color.FromArgb(legsColour); }
            set { legsColour = value.ToArgb(); }
        }
        public System.Drawing.Color FeetColour
        {
            get { return System.Drawing.Color.FromArgb(feetColour); }
            set { feetColour = value.ToArgb(); }
        }
        public System.Drawing.Color TorsoColour
        {
            get { return System.Drawing.Color.FromArgb(torsoColour); }
            set { torsoColour = value.ToArgb(); }
        }
        public System.Drawing.Color TabardColour
        {
            get { return System.Drawing.Color.FromArgb(tabardColour); }
            set { tabardColour = value.ToArgb(); }
        }
        public System.Drawing.Color ArmsColour
        {
            get { return System.Drawing.Color.FromArgb(armsColour); }
            set { armsColour = value.ToArgb(); }
        }
        public System.Drawing.Color HandsColour
        {
            get { return System.Drawing.Color.FromArgb(handsColour); }
            set { handsColour = value.ToArgb(); }
        }
        public System.Drawing.Color ShouldersColour
        {
            get { return System.Drawing.Color.FromArgb(shouldersColour); }
            set { shouldersColour = value.ToArgb(); }
        }
        public System.Drawing.Color HairColour
        {
            get { return System.Drawing.Color.FromArgb(hairColour); }
            set { hairColour = value.ToArgb(); }
        }
        public System.Drawing.Color HeadColour
        {
            get { return System.Drawing.Color.FromArgb(headColour); }
            set { headColour = value.ToArgb(); }
        }
        public System.Drawing.Color WeaponColour
        {
            get { return System.Drawing.Color.FromArgb(weaponColour); }
            set { weaponColour = value.ToArgb(); }
        }

        /// <summary>
        /// Each range method returns the palette for one slot based on that slot's current item
        /// index. After an item index changes, the stored colour may fall outside the new palette
        /// until validateColours is called.
        /// </summary>
        public System.Drawing.Color[] getBodyColourRange()
        {
            return SkinColours;
        }

        public System.Drawing.Color[] getLegsColourRange()
        {
            // Leg items 1, 2, 3 and 5 take metal colours; every other index, including 0 and 4,
            // takes NormalColours.
            if (legs == 1 || legs == 2 || legs == 3 || legs == 5)
                return MetalColours;
            return NormalColours;
        }

        public System.Drawing.Color[] getFeetColourRange()
        {
            // Only feet items 2 and 3 are metal.
            if (feet == 2 || feet == 3)
                return MetalColours;
            return NormalColours;
        }

        public System.Drawing.Color[] getTorsoColourRange()
        {
            // Only torso item 3 is metal.
            if (torso == 3)
                return MetalColours;
            return NormalColours;
        }

        public System.Drawing.Color[] getTabardColourRange()
        {
            return NormalColours;
        }

        public System.Drawing.Color[] getArmsColourRange()
        {
            return NormalColours;
        }

        public System.Drawing.Color[] getHandsColourRange()
        {
            // Only hands item 2 is metal.
            if (hands == 2)
                return MetalColours;
            return NormalColours;
        }

        public System.Drawing.Color[] getShouldersColourRange()
        {
            // Shoulder items 0, 1 and 2 are metal. Because the field starts at 0, a new avatar's
            // shoulders start on MetalColours, unlike the other slots.
            if (shoulder == 0 || shoulder == 1 || shoulder == 2)
                return MetalColours;
            return NormalColours;
        }

        public System.Drawing.Color[] getHairColourRange()
        {
            return HairColours;
        }

        public System.Drawing.Color[] getHeadColourRange()
        {
            // Head items 1 and 3 through 8 are metal. The default -1, as well as 0, 2 and anything
            // above 8, use NormalColours.
            if (head == 1 || head == 3 || head == 4 || head == 5 || head == 6 || head == 7 || head == 8)
                return MetalColours;
            return NormalColours;
        }

        public System.Drawing.Color[] getWeaponColourRange()
        {
            return NaturalColours;
        }

        // Checks that the colours are valid - if not, changes them to the default colours
        public void validateColours()
        {
            // Slots are checked independently and in a fixed order, and each one recomputes its
            // range from the current item index, so item indices must be set before this runs.
            // Example: legs = 2 with legsColour set to NormalColours entry (250, 185, 65). That
            // colour is not in MetalColours, so LegsColour is reset to NormalColours[1].
            System.Drawing.Color[] bodyRange = getBodyColourRange();
            if (!contains(BodyColour, bodyRange))
            {
                BodyColour = SkinColours[0];
            }

            System.Drawing.Color[] legRange = getLegsColourRange();
            if (!contains(LegsColour, legRange))
            {
                LegsColour = NormalColours[1];
            }

            System.Drawing.Color[] feetRange = getFeetColourRange();
            if (!contains(FeetColour, feetRange))
            {
                FeetColour = NormalColours[0];
            }

            System.Drawing.Color[] torsoRange = getTorsoColourRange();
            if (!contains(TorsoColour, torsoRange))
            {
                TorsoColour = NormalColours[5];
            }

            System.Drawing.Color[] tabardRange = getTabardColourRange();
            if (!contains(TabardColour, tabardRange))
            {
                TabardColour = NormalColours[4];
            }

            System.Drawing.Color[] armsRange = getArmsColourRange();
            if (!contains(ArmsColour, armsRange))
            {
                ArmsColour = NormalColours[3];
            }
            
            System.Drawing.Color[] handsRange = getHandsColourRange();
            if (!contains(HandsColour, handsRange))
            {
                HandsColour = NormalColours[0];
            }

            System.Drawing.Color[] shouldersRange = getShouldersColourRange();
            if (!contains(ShouldersColour, shouldersRange))
            {
                ShouldersColour = MetalColours[0];
            }

            System.Drawing.Color[] hairRange = getHairColourRange();
            if (!contains(HairColour, hairRange))
            {
                HairColour = HairColours[4];
            }

            System.Drawing.Color[] headRange = getHeadColourRange();
            if (!contains(HeadColour, headRange))
            {
                HeadColour = NormalColours[3];
            }

            System.Drawing.Color[] weaponRange = getWeaponColourRange();
            if (!contains(WeaponColour, weaponRange))
            {
                WeaponColour = NaturalColours[3];
            }
        }

        /// <summary>
        /// Linear scan using Color ==, which compares ARGB together with named-colour state. The
        /// colour properties always return unnamed colours and the palettes are built with
        /// FromArgb, so here it amounts to an ARGB match. An empty array gives false; a null array
        /// throws in the foreach.
        /// </summary>
        public bool contains(System.Drawing.Color colour, System.Drawing.Color[] colours)
        {
            foreach (System.Drawing.Color col in colours)
            {
                if (col == colour)
                    return true;
            }
            return false;
        }
		
		// static
		public static bool compare(System.Drawing.Color[] colours1, System.Drawing.Color[] colours2)
		{
			// Null on either side, or a length mismatch, gives false. Otherwise it only checks
			// that each colour of colours1 appears somewhere in colours2, ignoring order and
			// counts. So {A, B} matches {B, A}, and {A, A, B} also matches {A, B, B}.
			if (colours1 == null || colours2 == null)
				return false;
			if (colours1.Length != colours2.Length)
				return false;
			foreach (System.Drawing.Color col1 in colours1)
			{
				bool foundMatch = false;
				foreach (System.Drawing.Color col2 in colours2)
				{
					if (col1 == col2)
						foundMatch = true;
				}
				if (foundMatch == false)
					return false;
			}
			return true;
		}
    }

    /// <summary>
    /// Record of one login. duration starts at TimeSpan.MinValue, a negative span, not at zero.
    /// </summary>
    [Serializable]
    public class LoginHistoryInfo
    {
        public LoginHistoryInfo() { }
		// Last login date
		public DateTime LastLogin = DateTime.MinValue;
        // Login duration
        public TimeSpan duration = TimeSpan.MinValue;
        // Ip address used for this login
        public string ipAddress = "";
    }

    [Serializable]
    public class VassalRequestInfo
    {
        public VassalRequestInfo() { }
        // Region of requestor vassal (consortia)
        public int requesterVillageID = -1;
        // Region of vassal involved in request
        public int vassalVillageID = -1;
        // Person requesting vassal philosophies on behalf of their consortia
        public int requesterUserID = -1;
        // Area owner (title holder) of vassal to be vassalised
        public int vassalUserID = -1;
        // Name of requestor
        public string requesterUserName = "";
        // Name of person
        public string vassalUserName = "";
        // Time of the request
        public DateTime requestMadeTime = DateTime.MinValue;
    }
	
    [Serializable]
    public class HouseData
    {
        public HouseData() { }
        public int houseID;
        public string houseName = "";
        public int numFactions;
        public int leadingFactionID = -1;
        public int points;
        public string leaderUserName = "";
        public int leaderUserID = -1;
        public DateTime lastProclomationDate = DateTime.MinValue;
        public int numVictories;
        public bool loser = false;
    }

    /// <summary>
    /// One faction's voting state. It holds lists of faction IDs voted for and against, a
    /// vote/reserve table, and the house applied to with its applications.
    /// </summary>
    [Serializable]
    public class HouseVoteData
    {
        public HouseVoteData() { }
        public int houseID = -1;
        public int factionID = -1;
        public int[] positiveVotes;
        public int[,] voteTotals;	// [this houses vote factionid][total votes (index 0), reserve points (index 1)]
        public int[] negativeVotes;
        public int appliedToHouseID = -1;
        public int[] applications;
        /// <summary>
        /// Checks positiveVotes before negativeVotes, so a faction present in both is reported with
        /// vote = true. A null list is skipped instead of throwing. When the faction is in neither
        /// list, vote is set to false and the method returns false. Callers must therefore read the
        /// return value, not vote, to tell a vote against from no vote. Example: positiveVotes {4},
        /// negativeVotes {7} and factionID 7 give true with vote false.
        /// </summary>
        public bool contains(int factionID, ref bool vote)
        {
            if (positiveVotes != null)
                foreach (int i in positiveVotes)
                    if (i == factionID)
                    {
                        vote = true;
                        return true;
                    }
            if (negativeVotes != null)
                foreach (int i in negativeVotes)
                    if (i == factionID)
                    {
                        vote = false;
                        return true;
                    }
            vote = false;
            return false;
        }
    }

    [Serializable]
    public class FactionData
    {
        public int factionID = -1;
        public string factionName = "";
        public string factionNameAbrv = "";
        public int houseID;
        public int points;
        public int numMembers;
        public int houseRank;
        public bool active = true;
        public DateTime lastHouseDate = DateTime.MinValue;
        public string factionMotto = "";
        /// <summary>
        /// Packed design built by createFlagData; unpack it with getFlagData or pass it to
        /// getColourMap.
        /// </summary>
        public int flagData;
        public bool openForApplications = false;
        public int houseLeaderVote = -1;

        /// <summary>
        /// Layout: bits 0 to 6 hold flag (0..127), and four 6-bit fields at bits 7, 13, 19 and 25
        /// hold the colour IDs (0..63). The &lt;&lt; operator binds tighter than |, so each value
        /// is shifted before combining. Inputs are not masked, so each must fit its width or it
        /// overlaps the next field. Example: flag 5 and colours 1, 2, 3, 4 give 5 + 128 + 16384 +
        /// 1572864 + 134217728 = 135807109.
        /// </summary>
        public static int createFlagData(int flag, int colour1, int colour2, int colour3, int colour4)
        {
            return flag | colour1 << 7 | colour2 << 13 | colour3 << 19 | colour4 << 25;
        }

        /// <summary>
        /// Reverses createFlagData by shifting each field down and masking with 127 for the flag or
        /// 63 for a colour. Example: 135807109 unpacks to flag 5 and colours 1, 2, 3, 4. Bit 31 is
        /// never read, and each mask keeps results within range even for a negative flagData.
        /// </summary>
        public static void getFlagData(int flagData, ref int flag, ref int colour1, ref int colour2, ref int colour3, ref int colour4)
        {
            flag = (flagData & (127));
            colour1 = (flagData >> 7) & (63);
            colour2 = (flagData >> 13) & (63);
            colour3 = (flagData >> 19) & (63);
            colour4 = (flagData >> 25) & (63);
        }
		
		/// <summary>
		/// Flag palette indexed by colour ID starting at 0; the trailing labels count from 1, so ID
		/// 0 is the first entry. Only IDs 0 to 31 exist here, while a packed colour field can hold
		/// up to 63.
		/// </summary>
		private static System.Drawing.Color[] colours = new System.Drawing.Color[] 
		{ 	System.Drawing.Color.FromArgb(255, 255, 255),  //1
			System.Drawing.Color.FromArgb(0, 0, 0),  //2
			System.Drawing.Color.FromArgb(154, 102, 0),  //3
			System.Drawing.Color.FromArgb(204, 153, 0),  //4
			System.Drawing.Color.FromArgb(255, 216, 0),  //5
			System.Drawing.Color.FromArgb(254, 255, 153),  //6
			System.Drawing.Color.FromArgb(255, 219, 157),  //7
			System.Drawing.Color.FromArgb(255, 204, 102),  //8
			System.Drawing.Color.FromArgb(255, 154, 50),  //9
			System.Drawing.Color.FromArgb(255, 12, 0),  //10
			System.Drawing.Color.FromArgb(219, 18, 8),  //11
			System.Drawing.Color.FromArgb(154, 0, 0),  //12
			System.Drawing.Color.FromArgb(210, 38, 66),  //13
			System.Drawing.Color.FromArgb(237, 43, 84),  //14
			System.Drawing.Color.FromArgb(0, 51, 153),  //15
			System.Drawing.Color.FromArgb(0, 90, 255),  //16
			System.Drawing.Color.FromArgb(0, 153, 255),  //17
			System.Drawing.Color.FromArgb(181, 226, 255),  //18
			System.Drawing.Color.FromArgb(223, 254, 255),  //19
			System.Drawing.Color.FromArgb(254, 204, 255),  //20
			System.Drawing.Color.FromArgb(204, 204, 255),  //21
			System.Drawing.Color.FromArgb(154, 153, 255),  //22
			System.Drawing.Color.FromArgb(103, 102, 204),  //23
			System.Drawing.Color.FromArgb(153, 153, 205),  //24
			System.Drawing.Color.FromArgb(232, 0, 191),  //25
			System.Drawing.Color.FromArgb(123, 0, 193),  //26
			System.Drawing.Color.FromArgb(72, 17, 103),  //27
			System.Drawing.Color.FromArgb(0, 102, 0),  //28
			System.Drawing.Color.FromArgb(32, 169, 0),  //29
			System.Drawing.Color.FromArgb(103, 203, 51),  //30
			System.Drawing.Color.FromArgb(154, 254, 102),  //31
			System.Drawing.Color.FromArgb(205, 255, 204) };  //32

		/// <summary>
		/// Out-of-range IDs, negative or 32 and above, fall back to ID 0 instead of throwing. For
		/// example, a packed colour value of 40 yields the first palette colour.
		/// </summary>
		public static System.Drawing.Color getColour(int colourID)
		{
			if (colourID < 0)
				colourID = 0;
			if (colourID >= colours.Length)
				colourID = 0;
			return colours[colourID];
		}
		
		/// <summary>
		/// Unpacks the four colour IDs from flagData and builds the map at full alpha 255.
		/// </summary>
		public static System.Drawing.Imaging.ColorMap[] getColourMap(int flagData)
		{
			int flag = 0, colour1 = 0, colour2 = 0, colour3 = 0, colour4 = 0;
			getFlagData(flagData, ref flag, ref colour1, ref colour2, ref colour3, ref colour4);
			return getColourMap(colour1, colour2, colour3, colour4, 255);
		}
		
		/// <summary>
		/// Builds five ColorMap entries, the form ImageAttributes.SetRemapTable takes, each
		/// replacing a fixed source colour with a palette colour. Two source colours both map to
		/// colour1, while colour2, colour3 and colour4 get one each. FromArgb(alpha, colour) keeps
		/// the palette RGB and replaces only the alpha, so an alpha below 255 makes the recoloured
		/// areas translucent.
		/// </summary>
		public static System.Drawing.Imaging.ColorMap[] getColourMap(int colour1, int colour2, int colour3, int colour4, int alpha)
		{
			List<System.Drawing.Imaging.ColorMap> colourMaps = new List<System.Drawing.Imaging.ColorMap>();
            System.Drawing.Imaging.ColorMap cm1 = new System.Drawing.Imaging.ColorMap();
            cm1.OldColor = System.Drawing.Color.FromArgb(255, 0, 19);
            cm1.NewColor = System.Drawing.Color.FromArgb(alpha, getColour(colour1));
            colourMaps.Add(cm1);
            System.Drawing.Imaging.ColorMap cm2 = new System.Drawing.Imaging.ColorMap();
            cm2.OldColor = System.Drawing.Color.FromArgb(255, 12, 0);
            cm2.NewColor = System.Drawing.Color.FromArgb(alpha, getColour(colour1));
            colourMaps.Add(cm2);
            System.Drawing.Imaging.ColorMap cm3 = new System.Drawing.Imaging.ColorMap();
            cm3.OldColor = System.Drawing.Color.FromArgb(0, 90, 255);
            cm3.NewColor = System.Drawing.Color.FromArgb(alpha, getColour(colour2));
            colourMaps.Add(cm3);
            System.Drawing.Imaging.ColorMap cm4 = new System.Drawing.Imaging.ColorMap();
            cm4.OldColor = System.Drawing.Color.FromArgb(255, 216, 0);
            cm4.NewColor = System.Drawing.Color.FromArgb(alpha, getColour(colour3));
            colourMaps.Add(cm4);
            System.Drawing.Imaging.ColorMap cm5 = new System.Drawing.Imaging.ColorMap();
            cm5.OldColor = System.Drawing.Color.FromArgb(32, 169, 0);
            cm5.NewColor = System.Drawing.Color.FromArgb(alpha, getColour(colour4));
            colourMaps.Add(cm5);
			return colourMaps.ToArray();
		}
    }

    [Serializable]
    public class FactionMemberData
    {
        public int userID;
        public string userName = "";
        public int rank = -1;
        public int status;
        public int totalPoints;
        public bool male = true;
        public int numVillages = -1;
        public DateTime dateJoined = DateTime.MinValue;
        public bool online = false;
    }

    /// <summary>
    /// Member list cached for one faction along with the time it was filled. lastRefreshed starts
    /// at MinValue, which is earlier than any real refresh time.
    /// </summary>
    public class FactionCachedMemberData
    {
        public int factionID = -1;
        public FactionMemberData[] memberData;
        public DateTime lastRefreshed = DateTime.MinValue;
    }

    [Serializable]
    public class FactionInviteData
    {
        public int factionID;
    }

    [Serializable]
    public class FactionLeaderVote
    {
        public int voterID;
        public int votedID = -1;
    }

    [Serializable]
    public class ParishMember
    {
        public int userID = -1;
        public string userName = "";
        public int numVillages = 1;
        public int factionID = -1;
        public int numSpareVotes;
        public int numVotesReceived;
        public int origVotesReceived;
        public int newVotesReceived;
        public int areaID = -1;
        public int rank;
        public int points;
        public bool eligible = true;
    }

    [Serializable]
    public class ParishTaxCalc
    {
        public int userID = -1;
        public string userName = "";
        public int numVillages = 1;
        public int gold;
        public int rank;
        public int tax;
    }

    /// <summary>
    /// One int per leaderboard category for userID. Unlike most records here, it carries no
    /// [Serializable] attribute.
    /// </summary>
    public class ExtendedLeaderboardInfo
    {	
		public int userID = -1;
        public int pillager;
        public int defender;
        public int ransacker;
        public int wolfsbane;
        public int banditkiller;
        public int AIkiller;
        public int trader;
        public int forager;
        public int stockpile;
        public int farmer;
        public int brewer;
        public int weaponsmith;
        public int banquetter;
        public int achiever;
        public int donater;
        public int capture;
        public int raze;
        public int glory;
        public int killstreak;
    }

	[Serializable]
    public class FactionLeaderboardInfo
    {
        public int factionID = 0;
        public string factionname = "";
        public int factionPoints = 0;
        public int house = 0;
        public int standing = -1;
    }

    [Serializable]
    public class HouseLeaderboardInfo
    {
        public int houseID = 0;
        public int housePoints = 0;
    }

    [Serializable]
    public class WorldEventGeneratorData
    {
        public bool feedInRat = false;
        public bool feedInSnake = false;
        public bool feedInPig = false;
        public bool feedInWolf = false;
        public int maxPerParish = 2;
    }

    [Serializable]
    public class CapitalFlagChangeInfo
    {
        public int areaID = 0;
        public int numFlags = 0;
    }
    /// <summary>
    /// Working record holding flag and building counts alongside points. ParishFlagLeaderboardInfo
    /// keeps only regionID, points and standing, and is the one marked [Serializable].
    /// </summary>
    public class tempParishFlagLeaderboardInfo
    {
        public int regionID = 0;
        public int numFlags = 0;
        public int numBuildings = 0;
        public int points = 0;
    }

    [Serializable]
    public class ParishFlagLeaderboardInfo
    {
        public int regionID = 0;
        public int points = 0;
        public int standing = -1;
    }

    [Serializable]
    public class ParishFlagLoginLeaderboardInfo
    {
        public string regionName = "";
        public int numFlags = 0;
        public int houseID = 0;
    }

    [Serializable]
    public class VillageDonateInfo
    {
        public int villageID = -1;
        public int resourceLevel1;
        public int resourceLevel2;
        public int resourceLevel3;
        public int resourceLevel4;
        public int resourceLevel5;
        public int resourceLevel6;
        public int resourceLevel7;
        public int resourceLevel8;
    }
    [Serializable]
    public class BattleHonourData
    {
        public int attackerRank;
        public int defenderRank;
        public int attackNumVillages;
        public int defenderNumVillages;
        public int attackType;
    }

    /// <summary>
    /// Positions are bytes, so each coordinate is limited to 0..255. elementID is a long and starts
    /// at -1.
    /// </summary>
    [Serializable]
    public class MoveElementData
    {
        public long elementID = -1;
        public byte xPos;
        public byte yPos;
    }

	[Serializable]
    public class GloryRoundData
    {
         public int winnerHouseID = -1;
        public string marshallName = "";
        public int marshallUserID = -1;
        public string factionName = "";
        public int factionID = -1;
        public System.DateTime victoryTime = DateTime.MinValue;
        public int numStars;
        public int houseEliminated1 = -1;
        public int houseEliminated2 = -1;
        public int houseLostStar1 = -1;
        public int houseLostStar2 = -1;
    }

    /// <summary>
    /// Troop counts are split by where the troops are: local, placed, attacking and reinforcing.
    /// Placed has no catapult or scout count, and reinforcing has no scout count. Rations and ale
    /// each keep an int set level and a double current level.
    /// </summary>
    [Serializable]
    public class VillageSummaryData
    {
        public int villageID = -1;
        public System.DateTime interdictProtectionEndTime = DateTime.MinValue;
        public System.DateTime excommunicationEndTime = DateTime.MinValue;
        public System.DateTime peaceTimeEndTime = DateTime.MinValue;
        public int numLocalPeasants;
        public int numLocalArchers;
        public int numLocalPikemen;
        public int numLocalSwordsmen;
        public int numLocalCatapults;
        public int numLocalCaptains;
        public int numLocalScouts;
        public int numPlacedPeasants;
        public int numPlacedArchers;
        public int numPlacedPikemen;
        public int numPlacedSwordsmen;
        public int numPlacedCaptains;
        public int numAttackingPeasants;
        public int numAttackingArchers;
        public int numAttackingPikemen;
        public int numAttackingSwordsmen;
        public int numAttackingCatapults;
        public int numAttackingCaptains;
        public int numAttackingScouts;
        public int numReinforcingPeasants;
        public int numReinforcingArchers;
        public int numReinforcingPikemen;
        public int numReinforcingSwordsmen;
        public int numReinforcingCatapults;
        public int numReinforcingCaptains;
        public int numTravellingMerchants;
        public int numMonks;
        public int numTravellingMonks;
        public int numMerchantsAtHome;
        public int setRationsLevel;
        public double currentRationsLevel;
        public int setAleLevel;
        public double currentAleLevel;
        public int setTaxLevel;
        public int popularityLevel;
        public int sparePeople;
        public int housingCapacity;
        public int totalPeople;
        public bool enclosedKeep;
        public int numBuildings;
        public bool castleDamaged = false;
        public bool expanded = false;
        public bool fake = false;
    }

    [Serializable]
    public class UserRelationship
    {
        public int userID = -1;
        public string userName = "";
        public bool friendly;
    }

    [Serializable]
    public class UserMarker
    {
        public int userID = -1;
        public string userName = "";
        public int markerType = -1;
    }

	/// <summary>
	/// Result of creating a user: new IDs, session ID, messages, world data and report filters. The
	/// two message strings start empty rather than null.
	/// </summary>
	[Serializable]
	public class CreateNewUser_ReturnType : Common_ReturnData
	{
        public int m_userID;
        public int m_userFactionID;
        public int m_sessionID;
        public string m_adminMessage = "";
		public string m_maintenanceMessage = "";
        public bool m_admin;
        public bool m_requiresVerification;
        public WorldData m_worldData;
        public bool m_showAdminMessage;
        public ReportFilterList m_reportFilters;
	}

    /// <summary>
    /// Login result. Village history and favourites are arrays here, whereas
    /// LoginUserGuid_ReturnType carries the same six collections as
    /// List&lt;GenericVillageHistoryData&gt;.
    /// </summary>
    [Serializable]
    public class LoginUser_ReturnType : Common_ReturnData
    {
        public int m_userID;
        public int m_userFactionID;
        public string m_realName;
        public bool m_admin;
        public bool m_requiresVerification;
        public string m_ipAddress;
        public string m_adminMessage = "";
        public string m_maintenanceMessage = "";
        public int m_sessionID;
        public WorldData m_worldData;
        public bool m_showAdminMessage;
        public ReportFilterList m_reportFilters;
        public VillageLayoutNew[] m_villageLayoutData;
        public VillageBuildingDataNew[] m_villageBuildingData;
        public GenericVillageHistoryData[] m_tradeVillageHistory;
        public GenericVillageHistoryData[] m_stockExchangeHistory;
        public GenericVillageHistoryData[] m_attackTargetHistory;
        public GenericVillageHistoryData[] m_tradeVillageFavourites;
        public GenericVillageHistoryData[] m_stockExchangeFavourites;
        public GenericVillageHistoryData[] m_attackTargetFavourites;
        public LoginLeadersInfo m_leaderInfo;
        public DateTime m_currentTime;
        public DateTime m_gameStartDate;
        public ResearchData m_researchData;
        public AvatarData m_avatarData;
        public HouseData[] m_houseData;
        public HouseVoteData m_houseVoteData;
        public CardData m_cardData;
    }

    [Serializable]
    public class LoginUserGuid_ReturnType : Common_ReturnData
    {
        public int m_userID;
        public int m_userFactionID;
        public int m_worldID = -1;
        public int m_worldMapType;
        public string m_worldIdentity;
        public string m_realName;
        public string m_userName;
        public bool m_admin;
        public bool m_moderator;
        public bool m_requiresVerification;
        public int m_sessionID;
        public string m_ipAddress = "0.0.0.0";
        public string m_adminMessage = "";
        public string m_maintenanceMessage = "";
        public WorldData m_worldData;
        public bool m_showAdminMessage;
        public bool m_show2ndAgeMessage;
        public bool m_show3rdAgeMessage;
        public bool m_show4thAgeMessage;
        public bool m_show5thAgeMessage;
        public ReportFilterList m_reportFilters;
        public VillageLayoutNew[] m_villageLayoutData;
        public VillageBuildingDataNew[] m_villageBuildingData;
        public List<GenericVillageHistoryData> m_tradeVillageHistory;
        public List<GenericVillageHistoryData> m_stockExchangeHistory;
        public List<GenericVillageHistoryData> m_attackTargetHistory;
        public List<GenericVillageHistoryData> m_tradeVillageFavourites;
        public List<GenericVillageHistoryData> m_stockExchangeFavourites;
        public List<GenericVillageHistoryData> m_attackTargetFavourites;
        public LoginLeadersInfo m_leaderInfo;
        public DateTime m_currentTime;
        public DateTime m_gameStartDate;
        public ResearchData m_researchData;
        public AvatarData m_avatarData;
        public HouseData[] m_houseData;
        public HouseVoteData m_houseVoteData;
        public int[] m_gloryPoints;
        public GloryRoundData gloryRoundData;
        public CardData m_cardData;
        public GameOptionsData m_gameOptions;
        public int m_numMadeCaptains;
        public DateTime serverDownTime = DateTime.MinValue;
        public QuestsAndTutorialInfo m_questsAndTutorialInfo;
        public int m_questCompleted = -1;
        public string[] words;
        public List<int> m_achievements;
        public NewQuestsData m_newQuestsData;
        public int m_numQuestTickets;
        public bool m_newPlayer;
        public List<UserRelationship> m_userRelationships;
        public List<UserMarker> m_userMarkers;
        public bool m_secondAgeWorld;
        public bool m_thirdAgeWorld;
        public bool m_fourthAgeWorld;
        public bool m_fifthAgeWorld;
        public string m_lastAttacker = "";
        public int[] m_RecentCards;
        public bool m_PremiumExpired;
        public int mostAge4Villages;
        public int tryingToJoinCounty = -1;
        public int wheel_Treasure1Tickets;
        public int wheel_Treasure2Tickets;
        public int wheel_Treasure3Tickets;
        public int wheel_Treasure4Tickets;
        public int wheel_Treasure5Tickets;
        public DateTime lastTreasureCastleAttackTime = DateTime.MinValue;
        public int m_treasureCastle_AttackGap = 86400;
        public bool m_chatBanned;
        public int[] m_PendingPrizes;
        public bool m_showGloryResults;
    }

	/// <summary>
	/// Owner factions as a 2D int array, together with the faction list and two long change
	/// positions. GetVillageFactionChanges_ReturnType has the same fields plus an
	/// AreaUpdateListItem array.
	/// </summary>
	[Serializable]
	public class GetAllVillageOwnerFactions_ReturnType : Common_ReturnData
	{
		public int[,] villageOwnerFactions;
		public long currentVillageChangePos;
		public List<FactionData> factionsList;
		public long currentFactionChangePos;
        public int sendIndex = -1;
	}

    /// <summary>
    /// Name lists for each level from village to country, a change position with the changed names,
    /// cached world map bytes, and the current level and rate for gold, honour and faith points.
    /// </summary>
    [Serializable]
    public class GetVillageNames_ReturnType : Common_ReturnData
    {
        public List<string> villageNames;
        public List<string> regionNames;
        public List<string> countyNames;
        public List<string> provinceNames;
        public List<string> countryNames;
        public long currentVillageNameChangePos;
        public List<NameUpdateListItem> villageChangedNames;
        public byte[] worldMapCachedData;
        public DateTime currentTime;
        public double currentGoldLevel;
        public double currentGoldRate;
        public double currentHonourLevel;
        public double currentHonourRate;
        public double currentFaithPointsLevel;
        public double currentFaithPointsRate;
        public int currentPoints;
        public int sendIndex = -1;
    }

	[Serializable]
	public class GetVillageFactionChanges_ReturnType : Common_ReturnData
	{
        public AreaUpdateListItem[] villageUpdateList;
		public long currentVillageChangePos;
		public int[,] villageOwnerFactions;
		public List<FactionData> factionsList;
		public long currentFactionChangePos;
        public int sendIndex = -1;
	}
}
