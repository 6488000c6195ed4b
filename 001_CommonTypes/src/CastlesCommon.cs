/*
 * Shared static helpers and integer codes for castle pieces, troops, attack types and snapshot
 * kinds. The methods classify a type code, check and size a placement on the castle grid, price
 * and time construction, look up name keys, compute battle honour and add fixed terrain pieces.
 * Most methods are lookups keyed by one of the constant codes, so a new code only takes effect in
 * the switches that are extended to name it. Placement checks and tile counting both go through
 * getElementSize, which returns a piece's width and also moves its anchor back to the lowest cell
 * of the square it covers. The layout builders pass a list of CastleElement to a CastleLayout in a
 * fixed order: clear, add elements, then, for the combat variants, create or rebuild the sparse
 * array.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{

    /// <summary>
    /// Every member is static; the class holds no instance state beyond its static lookup tables.
    /// </summary>
    public class CastlesCommon
    {
        // These are all here because certain methods are needed by
        // both the server and the client.
         
        // Map constants and routines    
        // Specifies the height and width of a grid element
        public const int GRIDSIZE               = 118;
        // The screen based position of grid square 0,0
        public const int GRID_SCREEN_X = 922;
        public const int GRID_SCREEN_Y = 474;

        /// <summary>
        /// BLANK is 0, below the keep range, so countCastleTiles never counts it.
        /// </summary>
        public const int CASTLE_PIECE_BLANK = 0;
        
        /// <summary>
        /// Keeps take codes 1 to 10; getElementSize gives every keep a 6-cell square, and
        /// countCastleTiles leaves all of them out.
        /// </summary>
        public const int CASTLE_PIECE_KEEP1 = 1;
        public const int CASTLE_PIECE_KEEP2 = 2;
        public const int CASTLE_PIECE_KEEP3 = 3;
        public const int CASTLE_PIECE_KEEP4 = 4;
        public const int CASTLE_PIECE_KEEP5 = 5;
        public const int CASTLE_PIECE_KEEP6 = 6;
        public const int CASTLE_PIECE_KEEP7 = 7;
        public const int CASTLE_PIECE_KEEP8 = 8;
        public const int CASTLE_PIECE_KEEP9 = 9;
        public const int CASTLE_PIECE_KEEP10 = 10;
        
        /// <summary>
        /// Stone towers take codes 11 to 20, but only towers 1 to 4 have sizes, costs, times, names
        /// and heights in this class; towers 5 to 10 fall to each method's default.
        /// </summary>
        public const int CASTLE_PIECE_STONE_TOWER1 = 11;
        public const int CASTLE_PIECE_STONE_TOWER2 = 12;
        public const int CASTLE_PIECE_STONE_TOWER3 = 13;
        public const int CASTLE_PIECE_STONE_TOWER4 = 14;
        public const int CASTLE_PIECE_STONE_TOWER5 = 15;
        public const int CASTLE_PIECE_STONE_TOWER6 = 16;
        public const int CASTLE_PIECE_STONE_TOWER7 = 17;
        public const int CASTLE_PIECE_STONE_TOWER8 = 18;
        public const int CASTLE_PIECE_STONE_TOWER9 = 19;
        public const int CASTLE_PIECE_STONE_TOWER10 = 20;

        /// <summary>
        /// Wood towers take codes 21 to 30; of these, only WOOD_TOWER1 is handled by the methods
        /// below.
        /// </summary>
        public const int CASTLE_PIECE_WOOD_TOWER1 = 21;
        public const int CASTLE_PIECE_WOOD_TOWER2 = 22;
        public const int CASTLE_PIECE_WOOD_TOWER3 = 23;
        public const int CASTLE_PIECE_WOOD_TOWER4 = 24;
        public const int CASTLE_PIECE_WOOD_TOWER5 = 25;
        public const int CASTLE_PIECE_WOOD_TOWER6 = 26;
        public const int CASTLE_PIECE_WOOD_TOWER7 = 27;
        public const int CASTLE_PIECE_WOOD_TOWER8 = 28;
        public const int CASTLE_PIECE_WOOD_TOWER9 = 29;
        public const int CASTLE_PIECE_WOOD_TOWER10 = 30;
      
        public const int CASTLE_PIECE_GUARD_HOUSE = 31;
        public const int CASTLE_PIECE_SMELTER = 32;

        public const int CASTLE_PIECE_WOOD_WALL = 33;
        public const int CASTLE_PIECE_STONE_WALL = 34;

        public const int CASTLE_PIECE_MOAT = 35;
        public const int CASTLE_PIECE_PIT = 36;
        /// <summary>
        /// The NS and EW gatehouse codes share one size, cost, build time and name; they differ
        /// only in code.
        /// </summary>
        public const int CASTLE_PIECE_GATE_HOUSE_NS = 37;
        public const int CASTLE_PIECE_GATE_HOUSE_EW = 38;
        public const int CASTLE_PIECE_WOOD_GATE_HOUSE_NS = 39;
        public const int CASTLE_PIECE_WOOD_GATE_HOUSE_EW = 40;
        public const int CASTLE_PIECE_TURRET = 41;
        public const int CASTLE_PIECE_BALLISTA_TOWER = 42;
        public const int CASTLE_PIECE_TUNNEL = 43;
        public const int CASTLE_PIECE_BOMBARD = 44;
        
        public const int CASTLE_PIECE_CHEST = 45;
        public const int CASTLE_PIECE_STATUE = 46;

        /// <summary>
        /// Rock codes run from 51 to 57: small rocks take the size-1 default, medium rocks are size
        /// 2 and the large rock is size 3.
        /// </summary>
        public const int CASTLE_PIECE_ROCK_SMALL_1 = 51;
        public const int CASTLE_PIECE_ROCK_SMALL_2 = 52;
        public const int CASTLE_PIECE_ROCK_SMALL_3 = 53;
        public const int CASTLE_PIECE_ROCK_SMALL_4 = 54;
        public const int CASTLE_PIECE_ROCK_MEDIUM_1 = 55;
        public const int CASTLE_PIECE_ROCK_MEDIUM_2 = 56;
        public const int CASTLE_PIECE_ROCK_LARGE_1  = 57;
        /// <summary>
        /// ROCK_END has the same value as ROCK_LARGE_1, so an inclusive range up to it covers every
        /// rock code.
        /// </summary>
        public const int CASTLE_PIECE_ROCK_END = 57;

        public const int CASTLE_PIECE_GUARD_HOUSE_2_GFXONLY = 60;
        public const int CASTLE_PIECE_GUARD_HOUSE_3_GFXONLY = 61;
        public const int CASTLE_PIECE_GUARD_HOUSE_4_GFXONLY = 62;

        /// <summary>
        /// The wall block codes 65 and 66 get names in getPieceName but no size, cost or build
        /// time.
        /// </summary>
        public const int CASTLE_PIECE_STONE_WALL_BLOCK = 65;
        public const int CASTLE_PIECE_WOOD_WALL_BLOCK = 66;
        
        /// <summary>
        /// CASTLE_UNITS is a boundary value, not a unit: validatePlacement treats codes below it as
        /// castle pieces, and isTroop uses it as its inclusive lower end.
        /// </summary>
        public const int CASTLE_UNITS = 69;
        public const int CASTLE_UNIT_DEFENDER_PEASANT = 70;
        public const int CASTLE_UNIT_DEFENDER_SWORDSMAN = 71;
        public const int CASTLE_UNIT_DEFENDER_ARCHER = 72;
        public const int CASTLE_UNIT_DEFENDER_PIKEMAN = 73;
        public const int CASTLE_UNIT_DEFENDER_CATAPULT = 74;
        public const int CASTLE_UNIT_DEFENDER_OIL = 75;
        public const int CASTLE_UNIT_SCOUT = 76;
        public const int CASTLE_UNIT_DEFENDER_WOLF = 77;
        public const int CASTLE_UNIT_DEFENDER_KNIGHT = 78;
        public const int CASTLE_UNIT_DEFENDER_TUNNELLER_SPECIAL = 79;
        public const int CASTLE_UNIT_AGGRESSIVEDEFENDER_PEASANT = 80;
        public const int CASTLE_UNIT_AGGRESSIVEDEFENDER_SWORDSMAN = 81;
        public const int CASTLE_UNIT_AGGRESSIVEDEFENDER_PIKEMAN = 82;
        public const int CASTLE_UNIT_DEFENSIVEDEFENDER_SWORDSMAN = 83;

        /// <summary>
        /// Defender captain codes span 85 to 89, and only the first of them is named.
        /// </summary>
        public const int CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1 = 85;
        public const int CASTLE_UNIT_DEFENDER_CAPTAIN_END = 89;

        public const int CASTLE_UNIT_ATTACKER_PEASANT = 90;
        public const int CASTLE_UNIT_ATTACKER_SWORDSMAN = 91;
        public const int CASTLE_UNIT_ATTACKER_ARCHER = 92;
        public const int CASTLE_UNIT_ATTACKER_PIKEMAN = 93;
        public const int CASTLE_UNIT_ATTACKER_CATAPULT = 94;

        
        /// <summary>
        /// Captain power codes start at 100; isCaptainPower covers only 100 to 104.
        /// </summary>
        public const int CASTLE_UNIT_CAPTAIN_DELAY = 100;
        public const int CASTLE_UNIT_CAPTAIN_RALLYING_CRY = 101;
        public const int CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY = 102;
        public const int CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY = 103;
        public const int CASTLE_UNIT_CAPTAIN_BATTLE_CRY = 104;
        public const int CASTLE_UNIT_CAPTAIN_COMMAND6 = 105;
        public const int CASTLE_UNIT_CAPTAIN_COMMAND7 = 106;
        public const int CASTLE_UNIT_CAPTAIN_COMMAND8 = 107;
        public const int CASTLE_UNIT_CAPTAIN_END = 109;
        /// <summary>
        /// Inclusive upper end of the isTroop range.
        /// </summary>
        public const int CASTLE_UNIT_MAX_VALUE = 110;

        
        // Attack types
        public const int CASTLE_ATTACK_TYPE_CAPTURE = 1;
        /// <summary>
        /// The five pillage codes are 2, 4, 5, 6 and 7, split around ransack at 3, so no single
        /// range test selects them all.
        /// </summary>
        public const int CASTLE_ATTACK_TYPE_PILLAGE_stockpile = 2;
        public const int CASTLE_ATTACK_TYPE_RANSACK = 3;
        public const int CASTLE_ATTACK_TYPE_PILLAGE_granary = 4;
        public const int CASTLE_ATTACK_TYPE_PILLAGE_hall = 5;
        public const int CASTLE_ATTACK_TYPE_PILLAGE_inn = 6;
        public const int CASTLE_ATTACK_TYPE_PILLAGE_armoury = 7;
        public const int CASTLE_ATTACK_TYPE_MAKE_VASSAL = 8;
        public const int CASTLE_ATTACK_TYPE_RAZE = 9;
        public const int CASTLE_ATTACK_TYPE_SCOUTING = 10;
        public const int CASTLE_ATTACK_TYPE_GENERIC_ATTACK = 11;
        public const int CASTLE_ATTACK_TYPE_RAID = 12;
        public const int CASTLE_ATTACK_TYPE_TUTORIAL_ATTACK = 13;
        public const int CASTLE_ATTACK_TYPE_SPECIAL = 15;
        public const int CASTLE_ATTACK_TYPE_INVASION_ATTACK = 17;
        public const int CASTLE_ATTACK_TYPE_CAPTAIN_BUY_VILLAGE = 18;

        /// <summary>
        /// The reinforcement codes 20 and 21 sit in the same number space as the attack types,
        /// between 18 and 30.
        /// </summary>
        public const int CASTLE_REINFORCEMENTS_SUPPORTING = 20;
        public const int CASTLE_REINFORCEMENTS_RETURNING = 21;

        public const int CASTLE_ATTACK_TYPE_SEND_TROOPS_TO_VASSAL = 30;
        public const int CASTLE_ATTACK_TYPE_SEND_TROOPS_TO_CAPITAL = 31;

        public const int BATTLE_HONOUR_3RD_AGE_MULTIPLIER = 10;

        // Snapshot types
        public const int CASTLE_SNAPSHOT_SPY_REPORT = 0;
        public const int CASTLE_SNAPSHOT_PRE_ATTACK_ATTACKER_SETUP = 1;
        public const int CASTLE_SNAPSHOT_BATTLE_SETUP = 2;
        public const int CASTLE_SNAPSHOT_TROOP_POSITION_MEMORY = 3;
        public const int CASTLE_SNAPSHOT_SCOUT_LAYOUT_CASTLE = 4;
        public const int CASTLE_SNAPSHOT_SCOUT_LAYOUT_TROOPS = 5;

        /// <summary>
        /// Returns true only for the five pillage codes. A range test from 2 to 7 would also catch
        /// ransack (3), so each code is listed.
        /// </summary>
        public static bool isPillage(int attackType)
        {
            if (attackType == CASTLE_ATTACK_TYPE_PILLAGE_armoury ||
                attackType == CASTLE_ATTACK_TYPE_PILLAGE_granary ||
                attackType == CASTLE_ATTACK_TYPE_PILLAGE_hall ||
                attackType == CASTLE_ATTACK_TYPE_PILLAGE_inn ||
                attackType == CASTLE_ATTACK_TYPE_PILLAGE_stockpile)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true for the attacker catapult and the two volley captain powers only; the
        /// defender catapult (74) returns false.
        /// </summary>
        public static bool canBeAimed(int elementType)
        {
            if (elementType == CASTLE_UNIT_ATTACKER_CATAPULT ||
                elementType == CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY ||
                elementType == CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Only stone towers 1 to 4 and wood tower 1 count as towers. Codes 15 to 20 and 22 to 30
        /// return false even though they are named as towers.
        /// </summary>
        public static bool isTower(int elementType)
        {
            if ((elementType >= CASTLE_PIECE_STONE_TOWER1 && elementType <= CASTLE_PIECE_STONE_TOWER4) ||
                elementType == CASTLE_PIECE_WOOD_TOWER1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inclusive range from 69 to 110, so the CASTLE_UNITS marker, CASTLE_UNIT_MAX_VALUE and
        /// values with no named constant, such as 84, all count as troops.
        /// </summary>
        public static bool isTroop(int elementType)
        {
            if (elementType >= CASTLE_UNITS && elementType <= CASTLE_UNIT_MAX_VALUE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inclusive range from delay (100) to battle cry (104); COMMAND6 to COMMAND8 (105 to 107)
        /// and the defender captain codes return false.
        /// </summary>
        public static bool isCaptainPower(int elementType)
        {
            if (elementType >= CASTLE_UNIT_CAPTAIN_DELAY && elementType <= CASTLE_UNIT_CAPTAIN_BATTLE_CRY)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Covers both orientations of both the stone and the wood gatehouse.
        /// </summary>
        public static bool isGatehouse(int elementType)
        {
            if (elementType == CASTLE_PIECE_GATE_HOUSE_EW ||
                elementType == CASTLE_PIECE_GATE_HOUSE_NS ||
                elementType == CASTLE_PIECE_WOOD_GATE_HOUSE_EW ||
                elementType == CASTLE_PIECE_WOOD_GATE_HOUSE_NS )
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Reads type and position from the element, so element must not be null.
        /// </summary>
        public static bool validatePlacement(CastleElement element)
        {
            return validatePlacement(element.elementType, element.xPos, element.yPos);
        }

        /// <summary>
        /// Returns true when a piece or unit of elementType anchored at xPos,yPos may be placed.
        /// Pieces below CASTLE_UNITS split into tunnels, which are refused only inside the square
        /// 33 to 84 on both axes, and solid pieces, which must fit wholly inside that square and
        /// avoid the block 55 to 62. Units must sit inside the same square and avoid cells 56 to
        /// 61, except for a few listed cells.
        /// </summary>
        public static bool validatePlacement(int elementType, int xPos, int yPos)
        {
            // xPos and yPos are by-value copies, so getElementSize shifts only the local anchor to
            // the lowest cell of the square. For example, a Great Tower (size 5) at 40,40 is
            // checked as cells 38 to 42 on both axes. Tunnels and units are size 1 and keep their
            // position.
            int pieceSize = getElementSize(elementType, ref xPos, ref yPos);

            // Units are allowed to go on rock formations and the castle wall
            if (elementType < CASTLE_UNITS)
            {
                // Tunnels are allowed to be on walls
                if (elementType == CASTLE_PIECE_TUNNEL)
                {
                    // Check for walls
                    if (xPos >= 33 && xPos < 85 &&
                        yPos >= 33 && yPos < 85)
                    {
                        // It's on the top of the wall
                        return false;
                    }
                }
                else
                {
                    // We know this is a solid object.
                    if (xPos < 33 || yPos < 33)
                    {
                        return false;
                    }

                    // The test uses the last covered cell. A size-5 piece whose shifted anchor is
                    // 80 covers 80 to 84 and passes, while an anchor of 81 reaches 85 and fails.
                    if (xPos + (pieceSize - 1) >= 85 ||
                        yPos + (pieceSize - 1) >= 85)
                    {
                        return false;
                    }

                    // Every covered cell is scanned. Keep1 placed at 60,60 shifts to 58,57 and
                    // covers 58 to 63 by 57 to 62, so its very first cell, 58,57, falls in the 55
                    // to 62 block and the placement is refused.
                    for (int xx = xPos; xx < xPos + pieceSize; xx++)
                    {
                        for (int yy = yPos; yy < yPos + pieceSize; yy++)
                        {

                            // Solid pieces may not touch any cell in 55..62 on both axes.
                            if (xx >= 55 && yy >= 55 &&
                                xx < 63 &&
                                yy < 63)
                            {
                                return false;
                            }
                        }
                    }

                }
            }
            else
            {
                // We know this is a solid object.
                if (xPos < 33 || yPos < 33)
                {
                    // In the unit branch the anchor is the only cell checked against 33 to 84,
                    // because getElementSize returns 1 for every unit code.
                    return false;
                }

                if( xPos + (pieceSize-1) >= 85 || 
                    yPos + (pieceSize-1) >= 85 )
                {
                    return false;
                }

                // Cells 56 to 61 on both axes are refused unless one of the next two tests exempts
                // them.
                if (xPos >= 56 && yPos >= 56 &&
                    xPos < 62 && yPos < 62)
                {
                    // Allows troops to be on the rock formation
                    // Unless the rock formation is the castle jetty
                    if ((yPos != 58) || (xPos < 56 || xPos > 59) )
                    {
                        // This test runs for cells that are not on row 58 at columns 56 to 59; row
                        // 59 at columns 58 and 59 is also exempt. So 57,58 and 58,59 pass, while
                        // 60,60 is refused.
                        if ((yPos != 59) || (xPos < 58 || xPos > 59))
                        {
                            return false;
                        }
                    }
                }            
            }

            // Tunnels outside the wall square, solid pieces clear of the centre block and units on
            // allowed cells all end here.
            return true;
        }

        /// <summary>
        /// Returns the side length of the square a type covers and moves xPos and yPos back from
        /// the anchor to the square's lowest cell. Size 2 moves y by 1, size 3 moves both by 1,
        /// size 4 moves y by 2 and x by 1, size 5 moves both by 2, and keeps (size 6) move x by 2
        /// and y by 3. Even sizes are not centred: a keep anchored at 60,60 covers columns 58 to 63
        /// and rows 57 to 62.
        /// </summary>
        public static int getElementSize(int elementType, ref int xPos, ref int yPos)
        {
            switch (elementType)
            {
                case CASTLE_PIECE_STONE_TOWER1:
                case CASTLE_PIECE_WOOD_TOWER1:
                case CASTLE_PIECE_TURRET:
                case CASTLE_PIECE_ROCK_MEDIUM_1:
                case CASTLE_PIECE_ROCK_MEDIUM_2:
                    yPos--;
                    return 2;
                case CASTLE_PIECE_STONE_TOWER2:
                case CASTLE_PIECE_GUARD_HOUSE:
                case CASTLE_PIECE_GATE_HOUSE_NS:
                case CASTLE_PIECE_GATE_HOUSE_EW:
                case CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
                case CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
                case CASTLE_PIECE_BALLISTA_TOWER:
                case CASTLE_PIECE_BOMBARD:
                case CASTLE_PIECE_ROCK_LARGE_1:
                    yPos--;
                    xPos--;
                    return 3;
                case CASTLE_PIECE_STONE_TOWER3:
                case CASTLE_PIECE_SMELTER:
                    yPos -= 2;
                    xPos--;
                    return 4;
                case CASTLE_PIECE_STONE_TOWER4:
                    yPos -= 2;
                    xPos -= 2;
                    return 5;
                case CASTLE_PIECE_KEEP1:
                case CASTLE_PIECE_KEEP2:
                case CASTLE_PIECE_KEEP3:
                case CASTLE_PIECE_KEEP4:
                case CASTLE_PIECE_KEEP5:
                case CASTLE_PIECE_KEEP6:
                case CASTLE_PIECE_KEEP7:
                case CASTLE_PIECE_KEEP8:
                case CASTLE_PIECE_KEEP9:
                case CASTLE_PIECE_KEEP10:
                    xPos -= 2;
                    yPos -= 3;
                    return 6;
                // Any type without a case, including walls, units, small rocks and towers above 4,
                // is size 1 with its position unchanged.
                default:
                    return 1;
            }

        }

        // Util routines used by both client and server
        public static CastleLayout buildCastleLayout(List<CastleElement> elements)
        {
            // A fresh layout is cleared with clearMap before elements are added; the combat
            // builder below uses clearMapCombat(true) instead and adds the sparse array step.
            CastleLayout res = new CastleLayout();
            res.clearMap();
            res.addElements(elements);

            return res;
        }

        // Build a layout, but without map data
        public static CastleLayout buildCastleLayoutNoMap(List<CastleElement> elements)
        {
            CastleLayout res = new CastleLayout();
            // No clear call is made here; elements go into a new layout through addElementsNoMap.
            res.addElementsNoMap(elements);
            return res;
        }

        /// <summary>
        /// Calls run in this order: clearMapCombat(true), then addElements, then createSparseArray,
        /// so the sparse array call comes only after every element is added.
        /// </summary>
        public static CastleLayout buildCastleLayoutCombat(List<CastleElement> elements)
        {
            CastleLayout res = new CastleLayout();
            res.clearMapCombat(true);
            res.addElements(elements);
            res.createSparseArray();

            return res;
        }

        /// <summary>
        /// Sums getElementSize over pieces with codes 11 to 68, skipping blanks, keeps (1 to 10)
        /// and every unit. The value added is the side length, so a guard house adds 3 and a wall
        /// adds 1. An empty list returns 0.
        /// </summary>
        public static int countCastleTiles(List<CastleElement> elements)
        {
            int totalTiles = 0;
            int ditchedVar;

            // First sum up all the tiles occupied by the castle
            foreach( CastleElement element in elements )
            {
                if (element.elementType > CASTLE_PIECE_KEEP10 &&
                    element.elementType < CASTLE_UNITS)
                {
                    // ditchedVar must be definitely assigned before it is passed by ref. Both ref
                    // slots alias it, and the shifted value is thrown away.
                    ditchedVar = 0;
                    totalTiles += getElementSize(element.elementType, ref ditchedVar, ref ditchedVar);
                }
            }

            return totalTiles;

        }

        /// <summary>
        /// The caller's layout is reused when one is given, and a new one is created only when map
        /// is null; the ref is what lets a newly created layout reach the caller.
        /// </summary>
        public static void buildCastleLayout(List<CastleElement> elements, ref CastleLayout map)
        {
            if (map == null)
            {
                map = new CastleLayout();
            }
            map.clearMap();
            map.addElements(elements);
        }

        /// <summary>
        /// Client variant: clearMapCombat(true) followed by addElements, without the sparse array
        /// call that the combat builder makes.
        /// </summary>
        public static void buildCastleLayoutClient(List<CastleElement> elements, ref CastleLayout map)
        {
            if (map == null)
            {
                map = new CastleLayout();
            }
            map.clearMapCombat(true);
            map.addElements(elements);
        }

        /// <summary>
        /// Same sequence as the returning combat builder, but it fills the caller's layout when one
        /// exists.
        /// </summary>
        public static void buildCastleLayoutCombat(List<CastleElement> elements, ref CastleLayout map)
        {
            if (map == null)
            {
                map = new CastleLayout();
            }
            map.clearMapCombat(true);
            map.addElements(elements);
            map.createSparseArray();
        }

        /// <summary>
        /// Clears with clearMapCombat(false) and calls rebuildSparseArray only when newElements is
        /// true; when it is false, this method makes no sparse array call.
        /// </summary>
        public static void buildCastleLayoutCombatRebuild(List<CastleElement> elements, ref CastleLayout map, bool newElements)
        {
            if (map == null)
            {
                map = new CastleLayout();
            }
            map.clearMapCombat(false);
            map.addElements(elements);
            if (newElements)
            {
                map.rebuildSparseArray();
            }
        }

        // Returns seconds for construction
        public static double calcConstrTime(WorldData worldData, CastleElement element, int constructionResearchLevel, bool isCapital, CardData cardData)
        {
            // Reads elementType from the element, so element must not be null.
            return calcConstrTime(worldData, element.elementType, constructionResearchLevel, isCapital, cardData); 
        }
        /// <summary>
        /// Returns the world's base time for the type, scaled by a research factor and a card speed
        /// multiplier. For example, a factor of 0.8, a card multiplier of 0.9 and a world wall time
        /// of 60 give 60 × 0.72 = 43.2. constructionResearchLevel must be a valid index into the
        /// table that is chosen.
        /// </summary>
        public static double calcConstrTime(WorldData worldData, int elementType, int constructionResearchLevel, bool isCapital, CardData cardData)
        {
            double res = 1;

            // Capitals read a separate research table at the same index.
            if (!isCapital)
            {
                res = ResearchData.CastleConstructionTimes[constructionResearchLevel];
            }
            else
            {
                res = ResearchData.CastleConstructionTimes_Capitals[constructionResearchLevel];
            }

            // Apply card multiplier
            res *= CardTypes.getCastleConstructionSpeed(cardData);

            switch (elementType)
            {
                case CASTLE_PIECE_STONE_WALL:
                    return worldData.castleConstrTime_StoneWall * res;
                case CASTLE_PIECE_WOOD_WALL:
                    return worldData.castleConstrTime_WoodWall * res;
                case CASTLE_PIECE_STONE_TOWER1:
                    return worldData.castleConstrTime_StoneTower1 * res;
                case CASTLE_PIECE_STONE_TOWER2:
                    return worldData.castleConstrTime_StoneTower2 * res;
                case CASTLE_PIECE_STONE_TOWER3:
                    return worldData.castleConstrTime_StoneTower3 * res;
                case CASTLE_PIECE_STONE_TOWER4:
                    return worldData.castleConstrTime_StoneTower4 * res;
                case CASTLE_PIECE_WOOD_TOWER1:
                    return worldData.castleConstrTime_WoodTower * res;
                case CASTLE_PIECE_GUARD_HOUSE:
                    return worldData.castleConstrTime_GuardHouse * res;
                case CASTLE_PIECE_SMELTER:
                    return worldData.castleConstrTime_Smelter * res;
                case CASTLE_PIECE_MOAT:
                    return worldData.castleConstrTime_Moat * res;
                case CASTLE_PIECE_PIT:
                    return worldData.castleConstrTime_Pit * res;
                case CASTLE_PIECE_GATE_HOUSE_NS:
                case CASTLE_PIECE_GATE_HOUSE_EW:
                    return worldData.castleConstrTime_GateHouse * res;
                case CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
                case CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
                    return worldData.castleConstrTime_GateHouse_Wood * res;
                case CASTLE_PIECE_TURRET:
                    return worldData.castleConstrTime_Turret * res;
                case CASTLE_PIECE_TUNNEL:
                    return worldData.castleConstrTime_Tunnel * res;
                case CASTLE_PIECE_BALLISTA_TOWER:
                    return worldData.castleConstrTime_Ballista * res;
                case CASTLE_PIECE_BOMBARD:
                    return worldData.castleConstrTime_Bombard * res;
    
            }


            // Reached for any type without a case, such as keeps, units and rocks, whatever the
            // multipliers are.
            return 0;
        }

        /// <summary>
        /// For a listed type, only the named resource outputs are written (turrets write both wood
        /// and stone), and the other refs keep whatever the caller passed in. An unlisted type
        /// zeroes all five outputs. A caller that needs the unset outputs to be zero must zero them
        /// before the call.
        /// </summary>
        public static void getConstrCost(WorldData worldData, int elementType,
                                          ref int woodCost, ref int stoneCost, ref int goldCost, ref int oilCost,
                                          ref int ironCost )
        {
            switch(elementType )
            {
                case CASTLE_PIECE_STONE_WALL:
                    stoneCost = worldData.castleCost_StoneWall;
                    break;
                case CASTLE_PIECE_WOOD_WALL:
                    woodCost = worldData.castleCost_WoodWall;
                    break;
                case CASTLE_PIECE_STONE_TOWER1:
                    stoneCost = worldData.castleCost_StoneTower1;
                    break;
                case CASTLE_PIECE_STONE_TOWER2:
                    stoneCost = worldData.castleCost_StoneTower2;
                    break;
                case CASTLE_PIECE_STONE_TOWER3:
                    stoneCost = worldData.castleCost_StoneTower3;
                    break;
                case CASTLE_PIECE_STONE_TOWER4:
                    stoneCost = worldData.castleCost_StoneTower4;
                    break;
                case CASTLE_PIECE_WOOD_TOWER1:
                    woodCost = worldData.castleCost_WoodTower;
                    break;
                case CASTLE_PIECE_GUARD_HOUSE:
                    woodCost = worldData.castleCost_GuardHouse;
                    break;
                case CASTLE_PIECE_SMELTER:
                    ironCost = worldData.castleCost_Smelter;
                    break;
                case CASTLE_PIECE_MOAT:
                    goldCost = worldData.castleCost_Moat;
                    break;
                case CASTLE_PIECE_PIT:
                    ironCost = worldData.castleCost_Pit;
                    break;
                // Oil pots use a unit code, yet they are priced here, in oil.
                case CASTLE_UNIT_DEFENDER_OIL:
                    oilCost = worldData.castleCost_OilPot;
                    break;
                case CASTLE_PIECE_GATE_HOUSE_NS:
                case CASTLE_PIECE_GATE_HOUSE_EW:
                    stoneCost = worldData.castleCost_GateHouse;
                    break;
                case CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
                case CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
                    woodCost = worldData.castleCost_GateHouse_Wood;
                    break;
                case CASTLE_PIECE_TURRET:
                    woodCost = worldData.castleCost_Turret_Wood;
                    stoneCost = worldData.castleCost_Turret_Stone;
                    break;
                case CASTLE_PIECE_TUNNEL:
                    goldCost = worldData.castleCost_Tunnel;
                    break;
                case CASTLE_PIECE_BALLISTA_TOWER:
                    woodCost = worldData.castleCost_BallistaTower;
                    break;
                case CASTLE_PIECE_BOMBARD:
                    ironCost = worldData.castleCost_Bombard_Iron;
                    break;
                // This is the only branch that resets all five outputs.
                default:
                    woodCost = 0;
                    stoneCost = 0;
                    goldCost = 0;
                    oilCost = 0;
                    ironCost = 0;
                    break;
            }
        }

        /// <summary>
        /// Maps a type to an SK.Text call with a key and a default string. Attacker and defender
        /// variants of a troop share one entry, Statue returns a fixed literal, and any unlisted
        /// type, including keeps, rocks and scouts, returns an empty string.
        /// </summary>
        public static string getPieceName(int elementType)
        {
            switch (elementType)
            {
                case CASTLE_PIECE_STONE_WALL:
                    return SK.Text("CastlePiece_Stone_Wall", "Stone Wall");
                case CASTLE_PIECE_WOOD_WALL:
                    return SK.Text("CastlePiece_Wooden_Wall", "Wooden Wall");
                case CASTLE_PIECE_STONE_WALL_BLOCK:
                    return SK.Text("CastlePiece_Stone_Wallblock", "Stone Wall Block");
                case CASTLE_PIECE_WOOD_WALL_BLOCK:
                    return SK.Text("CastlePiece_Wooden_Wallblock", "Wooden Wall Block");

                case CASTLE_PIECE_STONE_TOWER1:
                    return SK.Text("CastlePiece_Lookout Tower", "Lookout Tower");
                case CASTLE_PIECE_STONE_TOWER2:
                    return SK.Text("CastlePiece_Small_Tower", "Small Tower");
                case CASTLE_PIECE_STONE_TOWER3:
                    return SK.Text("CastlePiece_Large_Tower", "Large Tower");
                case CASTLE_PIECE_STONE_TOWER4:
                    return SK.Text("CastlePiece_Great_Tower", "Great Tower");
                case CASTLE_PIECE_WOOD_TOWER1:
                    return SK.Text("CastlePiece_Wooden_Tower", "Wooden Tower");
                case CASTLE_PIECE_GUARD_HOUSE:
                    return SK.Text("CastlePiece_Guard_House", "Guard House");
                case CASTLE_PIECE_SMELTER:
                    return SK.Text("CastlePiece_Smelter", "Smelter");
                case CASTLE_PIECE_MOAT:
                    return SK.Text("CastlePiece_Moat", "Moat");
                case CASTLE_PIECE_PIT:
                    return SK.Text("CastlePiece_Killing_Pits", "Killing Pits");
                case CASTLE_UNIT_DEFENDER_OIL:
                    return SK.Text("CastlePiece_Oil_Pots", "Oil Pots");
                case CASTLE_PIECE_GATE_HOUSE_NS:
                case CASTLE_PIECE_GATE_HOUSE_EW:
                    return SK.Text("CastlePiece_Stone_Gatehouse", "Stone Gatehouse");
                case CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
                case CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
                    return SK.Text("CastlePiece_Wooden_Gatehouse", "Wooden Gatehouse");
                case CASTLE_PIECE_TURRET:
                    return SK.Text("CastlePiece_Turret", "Turret");
                case CASTLE_PIECE_TUNNEL:
                    return SK.Text("CastlePiece_Tunnel", "Tunnel");
                case CASTLE_PIECE_BALLISTA_TOWER:
                    return SK.Text("CastlePiece_Ballista_Tower", "Ballista Tower");
                case CASTLE_PIECE_BOMBARD:
                    return SK.Text("CastlePiece_Bombard", "Bombard");
                case CASTLE_PIECE_CHEST:
                    return SK.Text("CastlePiece_Chest", "Treasure Chest");
                case CASTLE_PIECE_STATUE:
                    return "Statue";
                case CASTLE_UNIT_ATTACKER_PEASANT:
                case CASTLE_UNIT_DEFENDER_PEASANT:
                    return SK.Text("GENERIC_Peasant", "Peasant");
                case CASTLE_UNIT_ATTACKER_ARCHER:
                case CASTLE_UNIT_DEFENDER_ARCHER:
                    return SK.Text("GENERIC_Archer", "Archer");
                case CASTLE_UNIT_ATTACKER_PIKEMAN:
                case CASTLE_UNIT_DEFENDER_PIKEMAN:
                    return SK.Text("GENERIC_Pikeman", "Pikeman");
                case CASTLE_UNIT_ATTACKER_SWORDSMAN:
                case CASTLE_UNIT_DEFENDER_SWORDSMAN:
                    return SK.Text("GENERIC_Swordsman", "Swordsman");
                case CASTLE_UNIT_ATTACKER_CATAPULT:
                case CASTLE_UNIT_DEFENDER_CATAPULT:
                    return SK.Text("GENERIC_Catapult", "Catapult");
                // Only the first defender captain code and the first captain power map to the
                // captain name; every other captain code falls through to the empty string.
                case CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1:
                case CASTLE_UNIT_CAPTAIN_DELAY:
                    return SK.Text("GENERIC_Captain", "Captain");
            }

            return "";
        }

        /// <summary>
        /// Returns a key string rather than display text. Attacker and defender variants share one
        /// key, the nine captain codes listed share Troops_Captains, and any other code returns an
        /// empty string.
        /// </summary>
        public static string getVillageTroopString(int troopType)
        {
            switch (troopType)
            {
                case CASTLE_UNIT_DEFENDER_PEASANT:
                case CASTLE_UNIT_ATTACKER_PEASANT:
                    return "Troops_Peasants";
                case CASTLE_UNIT_ATTACKER_PIKEMAN:
                case CASTLE_UNIT_DEFENDER_PIKEMAN:
                    return "Troops_Pikemen";
                case CASTLE_UNIT_ATTACKER_SWORDSMAN:
                case CASTLE_UNIT_DEFENDER_SWORDSMAN:
                    return "Troops_Swordsmen";
                case CASTLE_UNIT_ATTACKER_ARCHER:
                case CASTLE_UNIT_DEFENDER_ARCHER:
                    return "Troops_Archers";
                case CASTLE_UNIT_ATTACKER_CATAPULT:
                case CASTLE_UNIT_DEFENDER_CATAPULT:
                    return "Troops_Catapults";
                case CASTLE_UNIT_SCOUT:
                    return "Troops_Scouts";
                case CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1:
                case CASTLE_UNIT_CAPTAIN_DELAY:
                case CASTLE_UNIT_CAPTAIN_RALLYING_CRY:
                case CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY:
                case CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY:
                case CASTLE_UNIT_CAPTAIN_BATTLE_CRY:
                case CASTLE_UNIT_CAPTAIN_COMMAND6:
                case CASTLE_UNIT_CAPTAIN_COMMAND7:
                case CASTLE_UNIT_CAPTAIN_COMMAND8:
                    return "Troops_Captains";
            }

            return "";
        }

        /// <summary>
        /// Covers only the five basic troop kinds; scouts and captains return an empty string here,
        /// unlike in getVillageTroopString.
        /// </summary>
        public static string getVillageStationedTroopString(int troopType)
        {
            switch (troopType)
            {
                case CASTLE_UNIT_DEFENDER_PEASANT:
                case CASTLE_UNIT_ATTACKER_PEASANT:
                    return "StationedTroops_Peasants";
                case CASTLE_UNIT_ATTACKER_PIKEMAN:
                case CASTLE_UNIT_DEFENDER_PIKEMAN:
                    return "StationedTroops_Pikemen";
                case CASTLE_UNIT_ATTACKER_SWORDSMAN:
                case CASTLE_UNIT_DEFENDER_SWORDSMAN:
                    return "StationedTroops_Swordsmen";
                case CASTLE_UNIT_ATTACKER_ARCHER:
                case CASTLE_UNIT_DEFENDER_ARCHER:
                    return "StationedTroops_Archers";
                case CASTLE_UNIT_ATTACKER_CATAPULT:
                case CASTLE_UNIT_DEFENDER_CATAPULT:
                    return "StationedTroops_Catapults";
            }

            return "";
        }


        /// <summary>
        /// Only walls, stone towers 1 to 4 and wood tower 1 have a height here; every other type
        /// returns 0. The lookup parallels getCollapsedStandHeight case for case.
        /// </summary>
        public static int getFullStandHeight(int elementType)
        {
            switch (elementType)
            {
                case CASTLE_PIECE_STONE_WALL:
                    return 88;
                case CASTLE_PIECE_WOOD_WALL:
                    return 56;
                case CASTLE_PIECE_STONE_TOWER1:
                    // The expression evaluates to 140.
                    return (145-5);
                case CASTLE_PIECE_STONE_TOWER2:
                    return (161);
                case CASTLE_PIECE_STONE_TOWER3:
                    return (149);
                case CASTLE_PIECE_STONE_TOWER4:
                    return (170);
                case CASTLE_PIECE_WOOD_TOWER1:
                    return 83;
            }

            return 0;
        }

        /// <summary>
        /// Covers the same seven types as getFullStandHeight, with smaller values; every other type
        /// returns 0.
        /// </summary>
        public static int getCollapsedStandHeight(int elementType)
        {
            switch (elementType)
            {
                case CASTLE_PIECE_STONE_WALL:
                    return 8;
                case CASTLE_PIECE_WOOD_WALL:
                    return 6;
                case CASTLE_PIECE_STONE_TOWER1:
                    return (11);
                case CASTLE_PIECE_STONE_TOWER2:
                    return (12);
                case CASTLE_PIECE_STONE_TOWER3:
                    return (14);
                case CASTLE_PIECE_STONE_TOWER4:
                    return (16);
                case CASTLE_PIECE_WOOD_TOWER1:
                    return 18;
            }

            return 0;
        }

        /// <summary>
        /// Any code without a case, including scouting, vassal, tutorial and reinforcement codes,
        /// falls to the generic Attack label.
        /// </summary>
        public static string	getAttackTypeLabel(int attackType)
        {
            switch(attackType)
            {
                case CastlesCommon.CASTLE_ATTACK_TYPE_CAPTURE:
                    return SK.Text("GENERIC_Capture", "Capture");
                case CastlesCommon.CASTLE_ATTACK_TYPE_RAZE:
                    return SK.Text("GENERIC_Raze", "Raze");
                case CastlesCommon.CASTLE_ATTACK_TYPE_RANSACK:
                    return SK.Text("GENERIC_Ransack", "Ransack");
                case CastlesCommon.CASTLE_ATTACK_TYPE_RAID:
                    return SK.Text("GENERIC_Gold_Raid", "Gold Raid");
                case CastlesCommon.CASTLE_ATTACK_TYPE_PILLAGE_stockpile:
	            case CastlesCommon.CASTLE_ATTACK_TYPE_PILLAGE_granary:
	            case CastlesCommon.CASTLE_ATTACK_TYPE_PILLAGE_hall:
	            case CastlesCommon.CASTLE_ATTACK_TYPE_PILLAGE_inn:
	            case CastlesCommon.CASTLE_ATTACK_TYPE_PILLAGE_armoury:
                    return SK.Text("GENERIC_Pillage", "Pillage");
                default:
                    return SK.Text("GENERIC_Attack", "Attack");

            }
        }

        // Date constants for when forest castle removed
        public static readonly DateTime PRE_FOREST_CHANGE_DATE = new DateTime(2014, 10, 2, 10, 20, 0);

        /// <summary>
        /// Passes the whole buffer to RLECompress.EncodeData; decompressCastleData is the matching
        /// decode call.
        /// </summary>
        public static byte[] compressCastleData(byte[] fullData)
        {
            return RLECompress.EncodeData(fullData);
        }

        /// <summary>
        /// Any exception thrown during decoding is caught and replaced by a new zero-filled array
        /// of length 13924, so a failed decode reaches the caller as that array rather than as an
        /// exception.
        /// </summary>
        public static byte[] decompressCastleData(byte[] compressedData)
        {
            try
            {
                return RLECompress.DecodeData(compressedData);
            }
            catch( Exception )
            {
                return new byte[13924];
            }
        }

        /// <summary>
        /// Base honour per attacker rank. The table has 23 entries, so data.attackerRank must be
        /// between 0 and 22 or the lookup throws.
        /// </summary>
        private static double[] baseHonourCosts = { 1, 1, 2, 4, 8, 10, 20, 30, 60, 100, 200, 400, 600, 800, 1100, 1500, 2000, 2500,
													3000, 3600, 4200, 5200, 6000 };
        /// <summary>
        /// Rows are picked by the defender's village count: row 1 also serves 0, and row 10 serves
        /// 10 and more. Each row has 10 columns, indexed by the attacker's village count minus one,
        /// clamped to 0..9.
        /// </summary>
        private static double[] villageMultiplierDefender1 = { 2, 3, 4, 5, 5.5, 6, 6.5, 7, 7.5, 8 };
        private static double[] villageMultiplierDefender2 =  { 0.9, 1.5, 2, 2.6, 3.2, 3.7, 4.3, 4.9, 5.4, 6.0 };
        private static double[] villageMultiplierDefender3 =  { 0.8, 1.3, 1.9, 2.4, 2.9, 3.5, 4.0, 4.6, 5.1, 5.6 };
        private static double[] villageMultiplierDefender4 =  { 0.7, 1.2, 1.7, 2.2, 2.7, 3.2, 3.7, 4.2, 4.7, 5.3 };
        private static double[] villageMultiplierDefender5 =  { 0.6, 1.1, 1.6, 2.0, 2.5, 3.0, 3.5, 3.9, 4.4, 4.9 };
        private static double[] villageMultiplierDefender6 =  { 0.5, 0.9, 1.4, 1.8, 2.3, 2.7, 3.2, 3.6, 4.1, 4.5 };
        private static double[] villageMultiplierDefender7 =  { 0.4, 0.8, 1.2, 1.6, 2.1, 2.5, 2.9, 3.3, 3.7, 4.1 };
        private static double[] villageMultiplierDefender8 =  { 0.3, 0.7, 1.1, 1.5, 1.8, 2.2, 2.6, 3.0, 3.4, 3.8 };
        private static double[] villageMultiplierDefender9 =  { 0.2, 0.6, 0.9, 1.3, 1.6, 2.0, 2.3, 2.7, 3.0, 3.4 };
        private static double[] villageMultiplierDefender10 = { 0.1, 0.4, 0.7, 1.1, 1.4, 1.7, 2.0, 2.4, 2.7, 3.0 };
         
        /// <summary>
        /// Indexed by attacker rank minus defender rank, clamped to -6..21 and shifted up by 6,
        /// which gives 28 slots; equal ranks land on slot 6, which holds 0.4.
        /// </summary>
        private static double[] rankDiffs = {
            0.05, 0.1, 0.1, 0.1, 0.1, 0.2, 0.4, 0.8, 1.2, 1.5, 1.8, 2.1, 2.4, 2.7, 3.0, 3.3, 3.6, 3.9, 4.2, 4.5, 4.8, 5.0, 5.0, 5.0, 5.0, 5.0, 5.0, 5.0
        };

        /// <summary>
        /// Uses the same indexing and replaces rankDiffs only for ransack on era worlds. Slots 0 to
        /// 7 match rankDiffs, and from slot 8 on the values are larger: for example, slot 16 gives
        /// 3.8 against 3.6.
        /// </summary>
        private static double[] rankDiffs_era_ransack = {
            0.05, 0.1, 0.1, 0.1, 0.1, 0.2, 0.4, 0.8, 1.4, 1.7, 2.0, 2.3, 2.5, 2.9, 3.2, 3.5, 3.8, 4.1, 4.5, 5.0, 5.5, 6.0, 6.5, 7.0, 7.5, 8.0, 8.5, 9.0 // for era world, additional rank differences
        };
        
        /// <summary>
        /// Multiplies four factors and truncates the result to int: base cost by attacker rank,
        /// village multiplier, rank difference factor and attack type factor. For example, a rank 5
        /// attacker with 2 villages capturing from a rank 3 defender with 1 village on a normal
        /// world gets 10 × 3 × 0.8 × 15 = 360.
        /// </summary>
        public static int calcBattleHonourCost(BattleHonourData data, int altRules, bool eraWorld)
        {
            bool altRulesActive = false;

            // Only an altRules value of exactly 1 turns on the alternative rules; any other value
            // leaves them off.
            if(altRules == 1)
            {
                altRulesActive = true;
            }

			// Head honor per defeat
			double honourCost = baseHonourCosts[data.attackerRank];

			// Multiplier on the number of villages
			double villageAdj = 0;
			// One village maps to column 0. Zero or negative counts also clamp to 0, and 11 or
			// more clamp to 9.
			int attackVillages = data.attackNumVillages-1;
			if( attackVillages < 0 )
			{
				attackVillages = 0;
			}
			else if( attackVillages > 9 )
			{
				attackVillages = 9;
			}

			// Defender counts 0 and 1 share the first row; the default covers 10 and above, and
			// also negative counts.
			switch( data.defenderNumVillages )
			{
				case 0:
				case 1:
					villageAdj = villageMultiplierDefender1[attackVillages];
					break;
				case 2:
					villageAdj = villageMultiplierDefender2[attackVillages];
					break;
				case 3:
					villageAdj = villageMultiplierDefender3[attackVillages];
					break;
				case 4:
					villageAdj = villageMultiplierDefender4[attackVillages];
					break;
				case 5:
					villageAdj = villageMultiplierDefender5[attackVillages];
					break;
				case 6:
					villageAdj = villageMultiplierDefender6[attackVillages];
					break;
				case 7:
					villageAdj = villageMultiplierDefender7[attackVillages];
					break;
				case 8:
					villageAdj = villageMultiplierDefender8[attackVillages];
					break;
				case 9:
					villageAdj = villageMultiplierDefender9[attackVillages];
					break;
				default:
					villageAdj = villageMultiplierDefender10[attackVillages];
					break;
			}

			// Rank differences multiplier
			int rankDiff = data.attackerRank - data.defenderRank;

            // If we're using alt battle honour rules, no honour for defeating lower ranking player
            if(altRulesActive && rankDiff <= 0 && data.attackType != CASTLE_ATTACK_TYPE_RAZE)
            {
                // Under the alternative rules, an attacker of equal or lower rank gets nothing for
                // any attack type except raze. The check runs before the clamp, so it compares raw
                // ranks.
                return 0;
            }
            
            // A difference of 25 clamps to 21 and becomes slot 27; a difference of -10 clamps to
            // -6 and becomes slot 0.
            if(rankDiff < -6)
			{
				rankDiff = -6;
			}
			else if( rankDiff > 21 )
			{
				rankDiff = 21;
			}
			rankDiff += 6;

			double rankDiffAdj = rankDiffs[rankDiff];

			// Attack type adjustments
			double attackTypeAdj = 0;
			switch( data.attackType )
			{
				case CASTLE_ATTACK_TYPE_PILLAGE_stockpile:
				case CASTLE_ATTACK_TYPE_PILLAGE_granary:
				case CASTLE_ATTACK_TYPE_PILLAGE_hall:
				case CASTLE_ATTACK_TYPE_PILLAGE_inn:
				case CASTLE_ATTACK_TYPE_PILLAGE_armoury:
					attackTypeAdj = 0.4;
					break;
				case CASTLE_ATTACK_TYPE_RANSACK:
					attackTypeAdj = 1;
                    if(eraWorld == true)
                    {
                        // On era worlds, ransack swaps in the era table at the same slot,
                        // overriding the rankDiffs value read just above.
                        rankDiffAdj = rankDiffs_era_ransack[rankDiff];
                    }
					break;
				case CASTLE_ATTACK_TYPE_GENERIC_ATTACK:
				case CASTLE_ATTACK_TYPE_TUTORIAL_ATTACK:
					attackTypeAdj = 1.5;
					break;
				case CASTLE_ATTACK_TYPE_CAPTURE:
					attackTypeAdj = 15;
					break;
				case CASTLE_ATTACK_TYPE_RAZE:
					attackTypeAdj = 20;
                    if (eraWorld == true)
                    {
                        // Era raze squares the factor only when it is above 1.0: at a rank
                        // difference of 4, slot 10's 1.8 becomes 3.24, while values at or below
                        // 1.0 stay as read.
                        if(rankDiffAdj > 1.0)
                        {
                            rankDiffAdj *= rankDiffAdj;
                        }
                    }
					break;
				default:
					// Scouting, raid, vassal and any other code use a factor of 1.
					attackTypeAdj = 1;
					break;
			}

			// Final calculations
			honourCost = honourCost*villageAdj*rankDiffAdj*attackTypeAdj;

			// The cast truncates toward zero, so any product below 1, such as 0.96, yields 0
			// honour.
			return (int)honourCost;
        }

        /// <summary>
        /// Appends fixed pieces for land types 9, 1 and 4 to the caller's list in place; any other
        /// land type adds nothing. Each three-value row of the chosen table is read as x, y and
        /// element type, each narrowed to byte. completionTime is set to DateTime.MinValue.
        /// </summary>
        public static void addLandTypeAdditions(List<CastleElement> elements, int landType)
        {
            long elementID = 1000000000;

            // Select the right tile graphics for the castle based on the tile type
            int[] mapRef = null;
            if (landType == 9)
            {
                mapRef = forestCastleMap;
            }
            else if (landType == 1)
            {
                mapRef = highlandCastleMap;
            }
            else if (landType == 4)
            {
                mapRef = peakCastleMap;
            }

            if (mapRef != null)
            {
                // Steps three entries at a time; every row in the tables holds three values, so ee
                // + 2 stays in range.
                for (int ee = 0; ee < mapRef.Length; ee += 3)
                {
                    CastleElement newElement = new CastleElement();
                    newElement.elementType = (byte)mapRef[ee + 2];
                    newElement.xPos = (byte)mapRef[ee];
                    newElement.yPos = (byte)mapRef[ee + 1];
                    newElement.completionTime = DateTime.MinValue;
                    // IDs count up from 1000000000, so pieces added in one call never share an ID,
                    // but each call starts again from the same base.
                    newElement.elementID = elementID;

                    elements.Add(newElement);

                    elementID++;

                }

            }
        }

        /// <summary>
        /// Rows are x, y and element type, as read by addLandTypeAdditions for land type 9.
        /// </summary>
        public static int[] forestCastleMap = 
        { 
            // Inner top rock
            81,32,56,
            83,32,52,
            84,31,53,
            83,31,51,
            80,31,51,
            79,32,51,
            78,32,54,
            76,32,51,
            77,32,51,
            81,30,53,
            // Left rock
            69,32,54,
            69,31,52,
            68,32,53,
            // Bottom rocks
            85,33,55,
            85,34,53,
            86,35,53,
            85,35,53,
            84,32,54,
            86,36,53,
            87,36,53,
            87,37,52
        };

        /// <summary>
        /// Same row layout, used for land type 1.
        /// </summary>
        public static int[] highlandCastleMap = 
        {
            31,39,57,
            31,36,56,
            28,43,56,
            36,31,56,
            36,32,54,
            35,32,52,
            34,32,53,
            33,31,54,
            32,31,53,
            32,32,51,
            33,32,51,
            34,31,51,
            30,31,54,
            31,32,51,
            31,34,52,
            32,34,52,
            32,33,52,
            32,37,53,
            31,37,52,
            30,36,54,
            30,41,54,
            32,41,53,
            29,44,54,
            30,44,53,
            30,45,52,
            31,42,53,
            31,41,54,
            29,40,51,
            29,39,51,
            38,32,52,
            38,30,51,
            36,29,54,
            34,30,53,
            47,31,57,
            50,32,56,
            53,31,56,
            31,52,56,
            32,53,51,
            32,50,53,
            49,32,52,
            52,32,54,
            53,32,52,
            52,31,52,
            54,32,54,
            56,32,51,
            57,32,51,
            45,32,54,
            44,32,52,
            43,32,54,
            45,31,52,
            51,30,52
        };


        /// <summary>
        /// Same row layout, used for land type 4.
        /// </summary>
        public static int[] peakCastleMap =
            {
                31,84,57,
                34,86,55,
                37,87,55,
                53,86,56,
                56,87,55,
                60,86,57,
                31,72,56,
                62,85,52,
                62,87,53,
                58,86,54,
                55,86,54,
                55,85,52,
                52,85,52,
                52,88,53,
                53,87,51,
                36,85,53,
                36,86,53,
                33,85,53,
                32,86,53,
                30,86,52,
                29,85,53,
                29,83,54,
                32,82,51,
                32,81,53,
                31,82,52,
                39,85,51,
                40,85,52,
                32,73,53,
                32,70,52,
                32,69,53,
                63,85,51,
                59,89,57,
                79,86,57,
                83,86,55,
                85,83,55,
                75,86,56,
                85,84,53,
                85,85,53,
                86,84,51,
                85,81,51,
                85,80,54,
                85,78,52,
                81,85,54,
                81,86,52,
                74,85,52,
                77,85,53,
                77,86,54,
                77,87,51,
                73,85,54,
                82,85,51,
                82,86,52,
                85,86,53,
                86,85,52,
                84,87,51,
                85,79,51,
                87,82,53                
            };
    }
}
