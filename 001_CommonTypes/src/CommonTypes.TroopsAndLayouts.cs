/*
 * Holds shared game data types: troop counts keyed by unit IDs, catapult target placement with
 * range and bounds checks, and two village layout classes over a 128-row by 64-column grid of
 * integer bit-flag cells. The layout classes deep-copy the grid and find the nearest cell with bit
 * 1 set, caching those cells on first use. They also load and save themselves with
 * BinaryFormatter. Each checks a building footprint, given as flat (dx, dy) offset pairs, against
 * per-type terrain masks and against cells holding exactly 16384. The two layout classes repeat
 * the same logic. VillageLayout differs in using System.Drawing.Point instead of RPCPoint, and its
 * createClone and saveLayout work on VillageLayoutNew.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Drawing;

namespace CommonTypes
{
    /// <summary>
    /// Pairs an element ID with a byte count of seconds. The ID is -1 until assigned, and the
    /// seconds default to 5.
    /// </summary>
    public class CaptainsDetails
    {
        public CaptainsDetails ()
        {
        }

        public long elemID=-1;
        public byte seconds = 5;
    };
    /// <summary>
    /// Plain per-type troop counts. Every field starts at zero, and callers fill them directly.
    /// </summary>
    public class TroopCount
    {
        /// <summary>
        /// Sums all six counts, captains included. It is recomputed on every read, so it follows
        /// later changes to the fields.
        /// </summary>
        public int total {
            get {
                return peasants + archers + pikemen + swordsmen + catapults+captains;
            }
        }
        /// <summary>
        /// Each troop type answers to two IDs; for example, 72 and 92 both read archers. Captains
        /// answer to eleven IDs. Any other ID, negatives included, yields 0 rather than an error,
        /// so a caller cannot tell an unknown ID from an empty count.
        /// </summary>
        public int byUnitID(int unitid){
            switch (unitid) {  
                case 70:
                case 90:
                    return peasants;  
                case 72:
                case 92:
                    return archers;  
                case 73:
                case 93:
                    return pikemen;  
                case 71:
                case 91:
                    return swordsmen;  
                case 74:
                case 94:
                    return catapults; 
                case 85:
                case 89:
                case 100:
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 107:
                case 109:
                    return captains; 
                default:  
                    return 0;  
            }
        }
        public int peasants=0;
        public int archers=0;
        public int pikemen=0;
        public int swordsmen=0;
        public int catapults=0;
        public int captains=0;
    };
    /// <summary>
    /// Stores a catapult target as a byte pair. Both coordinates start at 0xFF, which lies outside
    /// the 33..84 band every check here accepts, so an unplaced target fails validation until it is
    /// moved.
    /// </summary>
    public class CatapultTarget
    {
        public CatapultTarget ()
        {
        }
        /// <summary>
        /// Distance in cells, along one axis only, that createDefaultLocation moves the target away
        /// from the catapult.
        /// </summary>
        private const int DEFAULT_CATAPULT_RANGE = 35;
        public long elemID=-1;
        public CastleElement catapult;
        public byte xPos = 0xFF;
        public byte yPos = 0xFF;
        public bool valid = true;

        /// <summary>
        /// Moves the target 35 cells along one axis from (x, y). The direction depends on which
        /// side of the lines x = y and x + y = 117 the catapult sits. Both coordinates are then
        /// clamped into 33..84. For example, (20, 50) has x &lt; y and x + y = 70, which is not
        /// above 117, so xPos becomes 55 and yPos stays 50. valid is set to true without any range
        /// check.
        /// </summary>
        public void createDefaultLocation(int x, int y, CastleElement elem)
        {
            catapult = elem;
            xPos =(byte)x;
            yPos =(byte)y;
            // When x < y, points with x + y > 117 step y back by 35, and the rest step x forward
            // by 35. For x and y in 0..255, the subtraction only runs when the stepped coordinate
            // is at least 59, and the addition only when it is at most 58. So the byte never
            // wraps.
            if (x < y)
            {
                if (117-x < y)
                    yPos -= DEFAULT_CATAPULT_RANGE;
                else
                    xPos += DEFAULT_CATAPULT_RANGE;
            }
            else
            {
                // When x >= y, points with x + y > 117 step x back and the rest step y forward.
                // For example, (100, 40) sums to 140, so xPos becomes 65 and yPos stays 40.
                if (117 - x < y)
                    xPos -= DEFAULT_CATAPULT_RANGE;
                else
                    yPos += DEFAULT_CATAPULT_RANGE;
            }
            // Clamps into 33..84 inclusive, the same band validateCatapultRange and
            // validateCatapultSelect accept, so a default target always passes their bounds test.
            // It may still fail the distance test.
            if (xPos < 33)
                xPos = 33;
            else if (xPos >= 85)
                xPos = 84;
            if (yPos < 33)
                yPos = 33;
            else if (yPos >= 85)
                yPos = 84;
            valid = true;
        }
        /// <summary>
        /// Recomputes valid from the stored position, measuring from the element passed in. The
        /// catapult field is not consulted.
        /// </summary>
        public void validate(CastleElement element, int radius)
        {
            valid = validateCatapultRange(element, xPos, yPos, radius);
        }
        /// <summary>
        /// Accepts a point whose squared distance to element is strictly below radius squared and
        /// that lies in 33..84 on both axes. For example, with the element at (50, 50), the point
        /// (60, 50) and radius 11, 100 &lt; 121 and both coordinates are in the band, so the result
        /// is true. With radius 10, 100 &lt; 100 fails. element must be non-null.
        /// </summary>
        public static bool validateCatapultRange(CastleElement element, int x, int y, int radius)
        {
            // Squared distance avoids a square root. Comparing it with radius squared gives the
            // same answer as comparing true distance with a non-negative radius.
            int dist = ((element.xPos - x) * (element.xPos - x)) + ((element.yPos - y) * (element.yPos - y));
            if (dist < radius * radius)
            {
                if (x < 33 || y < 33)
                    return false;
                if (x >= 85 || y >= 85)
                    return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Applies only the 33..84 band test on both axes, with no distance limit.
        /// </summary>
        public static bool validateCatapultSelect(CastleElement element, int x, int y)
        {
            if (x < 33 || y < 33)
                return false;
            if (x >= 85 || y >= 85)
                return false;
            return true;
        }
    };


    /// <summary>
    /// Serializable so BinaryFormatter can write every field, including the lazily built tree
    /// cache, in saveLayout.
    /// </summary>
    [Serializable]
    public class VillageLayoutNew
    {
        public VillageLayoutNew ()
        {
        }
        /// <summary>
        /// Instance grid size defaults to the map constants. Cloning and the tree search use the
        /// constants instead, while the landscape check takes width and height as arguments.
        /// </summary>
        public int gridWidth = 64;
        public int gridHeight = 128;

        public const int VILLAGE_MAP_WIDTH = 64;
        public const int VILLAGE_MAP_HEIGHT = 128;

        public int worldAreaType;
        public int mapSubType;

        public const int WORLD_AREA_TYPE_LOWLAND = 0;
        public const int WORLD_AREA_TYPE_UPLAND = 1;
        public const int WORLD_AREA_TYPE_RIVER1 = 2;
        public const int WORLD_AREA_TYPE_RIVER2 = 3;
        public const int WORLD_AREA_TYPE_MOUNTAIN_PEAK = 4;
        public const int WORLD_AREA_TYPE_SALTFLAT = 5;
        public const int WORLD_AREA_TYPE_MARSH = 6;
        public const int WORLD_AREA_TYPE_PLAINS = 7;
        public const int WORLD_AREA_TYPE_VALLEYSIDE = 8;
        public const int WORLD_AREA_TYPE_FOREST = 9;
        public const int WORLD_AREA_TYPE_PARISH_CAPITAL = 10;
        public const int WORLD_AREA_TYPE_COUNTY_CAPITAL = 11;
        public const int WORLD_AREA_TYPE_PROVINCE_CAPITAL = 12;
        public const int WORLD_AREA_TYPE_COUNTRY_CAPITAL = 13;

        public const int MAP_SUB_TYPE_BALANCED = 0;
        public const int MAP_SUB_TYPE_FOOD_PRODUCTIONS = 1;
        public const int MAP_SUB_TYPE_WOOD_PRODUCTION = 2;

        /// <summary>
        /// Indexed mapData[row][column], that is [y][x], with 128 rows of 64 ints each. Each int
        /// holds flag bits; bit 1 marks the cells findClosestTree collects.
        /// </summary>
        public int[][] mapData;
        /// <summary>
        /// Filled by findClosestTree on its first call while null, then reused even if mapData
        /// changes. Set it back to null to force a rebuild.
        /// </summary>
        public RPCPoint[] treeLocationArray;
        public string layoutFilename;
        public RPCPoint townHallLocation;

        /// <summary>
        /// Copies the grid values, both sizes, area type, sub type and file name. treeLocationArray
        /// and townHallLocation keep their defaults, so the clone builds its own tree cache on its
        /// first search.
        /// </summary>
        public VillageLayoutNew createClone ()
        {
            VillageLayoutNew cloneLayout = new VillageLayoutNew ();
            cloneLayout.mapData = getClonedMapData ();
            cloneLayout.gridWidth = gridWidth;
            cloneLayout.gridHeight = gridHeight;
            cloneLayout.worldAreaType = worldAreaType;
            cloneLayout.mapSubType = mapSubType;
            cloneLayout.layoutFilename = layoutFilename;

            return cloneLayout;
        }


        /// <summary>
        /// Deep-copies a fixed 128 x 64 block regardless of gridWidth and gridHeight. mapData must
        /// have at least that many rows and columns or indexing throws IndexOutOfRangeException;
        /// any extra cells are dropped.
        /// </summary>
        public int[][] getClonedMapData  ()
        {
            int[][] data = new int[VILLAGE_MAP_HEIGHT][];
            for (int i = 0; i < VILLAGE_MAP_HEIGHT; i++) {
                data [i] = new int[VILLAGE_MAP_WIDTH];
            }

            for (int r = 0; r < VILLAGE_MAP_HEIGHT; r++) {
                for (int c = 0; c < VILLAGE_MAP_WIDTH; c++) {
                    data [r] [c] = mapData [r] [c];
                }
            }

            return data;
        }
        /// <summary>
        /// Returns the flagged cell nearest to from by squared Euclidean distance, or from itself
        /// when no cell is flagged. Only a strictly smaller distance replaces the best, so ties
        /// keep the first cell in row-major order (lowest row, then lowest column).
        /// </summary>
        public Point findClosestTree (Point from)
        {
            if (treeLocationArray == null) {
                List<RPCPoint> trees = new List<RPCPoint> ();
                for (int r = 0; r < VILLAGE_MAP_HEIGHT; r++) {
                    for (int c = 0; c < VILLAGE_MAP_WIDTH; c++) {
                        if ((mapData [r] [c] & 1) != 0) {
                            // Built as (column, row) so that X matches the second mapData index
                            // and Y the first.
                            RPCPoint pos = new RPCPoint (c, r);
                            trees.Add (pos);
                        }
                    }
                }
                treeLocationArray = trees.ToArray ();
            }
            int tkey = -1;
            // The starting bound of 1,000,000 exceeds any squared distance within the grid, which
            // is at most 63² + 127² = 20098. So a from inside the map always finds a tree when one
            // exists. A from far outside could exceed the bound and fall through to returning
            // from.
            int min = 1000000;
            int index = 0;
            foreach (RPCPoint position in treeLocationArray) {
                int hypotenuse = (position.X - from.X) * (position.X - from.X) + (position.Y - from.Y) * (position.Y - from.Y);
                if (hypotenuse < min) {
                    tkey = index;
                    min = hypotenuse;
                }

                index++;
            }
            if (tkey >= 0) {
                return (Point)treeLocationArray [tkey];
            }
            return from;
        }

        /// <summary>
        /// Replaces the caller's reference with the deserialized object. The file must hold a
        /// VillageLayoutNew or the cast throws; the stream is closed either way.
        /// </summary>
        public static void loadLayout (string filename, ref VillageLayoutNew villageLayout)
        {
            using Stream stream = new FileStream (filename, FileMode.Open, FileAccess.Read);
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ();
            villageLayout = (VillageLayoutNew)formatter.Deserialize (stream);
            stream.Close ();
        }

        /// <summary>
        /// FileMode.Create creates the file or truncates an existing one. The whole object graph,
        /// including mapData and any cached tree array, is written. villageLayout is only read
        /// here.
        /// </summary>
        public static void saveLayout (string filename, ref VillageLayoutNew villageLayout)
        {
            Stream stream = new FileStream (filename, FileMode.Create);
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ();
            formatter.Serialize (stream, villageLayout);
            stream.Close ();
        }

        /// <summary>
        /// Checks a footprint against terrain flags for one building type. buildingArray holds (dx,
        /// dy) pairs added to buildingLocation. Cells outside gWidth x gHeight are skipped, so
        /// those two values must not exceed mapLayout's real size. The first in-bounds cell
        /// matching the case's blocking mask returns at once. Otherwise the case's count rule
        /// decides, and a footprint with no in-bounds cell is rejected.
        /// </summary>
        public static ErrorCodes.ErrorCode checkBuildingAgainstLandscape (int[][] mapLayout,
            int[] buildingArray, Point buildingLocation, int buildingType, int gWidth,int gHeight)
        {
            bool checkedSpace = false; //if no valid spaced are checked then its an issue.
            // Integer division pairs the offsets; an 8-element array gives 4 cells, and a trailing
            // odd element is ignored.
            int buildingSize = buildingArray.Length / 2;
            switch (buildingType) {
                // Types 6 and 21 block on mask 16424 and need at least one cell with bit 1 set.
                // The mask does not contain bit 1, so those cells count instead of blocking.
                case 6:
                case 21:
                    int treeCount = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] & 16424) != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe]
                                    & 1) != 0) {
                                treeCount++;
                            }
                            checkedSpace = true;
                        }
                    }
                    // A shortfall here reports the generic WRONG_LOGIC code, unlike the other
                    // counted cases, which have specific codes.
                    if ( treeCount < 1){
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                    }
                    break;
                // Type 7 blocks on mask 20520 and needs at least two cells with bit 2. That bit is
                // not part of the mask.
                case 7:
                    int stoneCount = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] & 20520) != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout[ye] [xe] & 2) != 0) {
                                stoneCount++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if( stoneCount < 2 ){
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE;
                    }
                    break;
                // Types 8 and 26 use the same mask as type 7 but need at least two cells with bit
                // 4, also outside the mask.
                case 8:
                case 26:
                    int ironCount = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] & 20520) != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe] &
                                    4) != 0) {
                                ironCount++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if( ironCount < 2 ){
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_IRON;
                    }
                    break;
                // Type 9 blocks on 20512, which does not contain bit 8, and needs at least two
                // cells with bit 8. A shortfall reports the same ON_STONE code as type 7.
                case 9:
                    int stoneCount9 = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] &
                                20512)
                                != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe] &
                                8
                                   ) != 0) {
                                stoneCount9++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if (stoneCount9 < 2) {
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE;
                    }
                    break;
                // Types 18 and 23 share this rule: mask 20488 does not contain bit 32, and at
                // least four in-bounds cells must have bit 32 set. For example, a 3 x 3 footprint
                // with three such cells fails with NEAR_WATER.
                case 18:
                    int waterCount18 = 0;
                    int dryCount18 = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] &
                                20488)
                                != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe] & 32
                                   ) != 0) {
                                waterCount18++;
                            }
                            if ((mapLayout [ye] [xe] ) == 0) {
                                dryCount18++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if (waterCount18 < 4) {
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                    }
                    break;
                // Same mask and four-cell bit-32 rule as type 18.
                case 23:
                    int waterCount23 = 0;
                    int dryCount23 = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] &
                                20488)
                                != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe] & 32
                                   ) != 0) {
                                waterCount23++;
                            }
                            if ((mapLayout [ye] [xe] ) == 0) {
                                dryCount23++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if (waterCount23 < 4) {
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                    }
                    break;
                // Types 24 and 25 need at least eight cells with bit 32 and also at least four
                // cells whose value is exactly 0. A cell with any flag set, even one outside the
                // mask, does not count as zero. For example, 16 cells with 8 holding bit 32, 3
                // zero and 5 holding other unmasked flags pass the mask but fail the zero count.
                case 24:
                case 25:
                    int waterCount24 = 0;
                    int dryCount24 = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] &
                                20488)
                                != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe] & 32
                                   ) != 0) {
                                waterCount24++;
                            }
                            if ((mapLayout [ye] [xe] ) == 0) {
                                dryCount24++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if (waterCount24 < 8 || dryCount24 < 4) {
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                    }
                    break;
                // Every other type only requires that no in-bounds cell match mask 20520; nothing
                // is counted.
                default:
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] &
                                    20520)
                                != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            checkedSpace = true;
                        }
                    }
                    break;
            }
            // Reached when the footprint is empty or lies wholly off the grid. Without this check
            // such a placement would return OK.
            if (!checkedSpace) {
                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
            }
            return ErrorCodes.ErrorCode.OK;
        }
        /// <summary>
        /// Rejects only cells whose value is exactly 16384. A cell with 16384 plus any other bit
        /// does not match here. buildingType is not read. Footprint cells outside mapLayout are
        /// skipped.
        /// </summary>
        public static ErrorCodes.ErrorCode checkBuildingAgainstOtherBuildings (int[][] mapLayout,
            int[] buildingArray, Point buildingLocation, int buildingType)
        {
            int buildingSize = buildingArray.Length / 2;
            for (int c = 0; c < buildingSize; c++) {
                int xe = buildingLocation.X + buildingArray [c * 2];
                int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                // Bounds here come from the jagged array itself, row by row, rather than from a
                // passed grid size.
                if (xe >= 0 && ye >= 0 && ye < mapLayout.Length && xe < mapLayout [ye].Length) {
                    if ((mapLayout [ye] [xe]  ) ==
                            16384  ) {
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_BUILDINGS_ALREADY_HERE;
                    }
                }
            }
            return ErrorCodes.ErrorCode.OK;
        }
    }




    /// <summary>
    /// Same grid, constants and checks as VillageLayoutNew, but positions are System.Drawing.Point.
    /// loadLayout reads this type, while createClone and saveLayout produce and write
    /// VillageLayoutNew, so createClone turns an existing layout into the newer type.
    /// </summary>
    [Serializable]
    public class VillageLayout
    {
        public VillageLayout ()
        {
        }
        public int gridWidth = 64;
        public int gridHeight = 128;

        public const int VILLAGE_MAP_WIDTH = 64;
        public const int VILLAGE_MAP_HEIGHT = 128;
        public int worldAreaType;
        public int mapSubType;

        public const int WORLD_AREA_TYPE_LOWLAND = 0;
        public const int WORLD_AREA_TYPE_UPLAND = 1;
        public const int WORLD_AREA_TYPE_RIVER1 = 2;
        public const int WORLD_AREA_TYPE_RIVER2 = 3;
        public const int WORLD_AREA_TYPE_MOUNTAIN_PEAK = 4;
        public const int WORLD_AREA_TYPE_SALTFLAT = 5;
        public const int WORLD_AREA_TYPE_MARSH = 6;
        public const int WORLD_AREA_TYPE_PLAINS = 7;
        public const int WORLD_AREA_TYPE_VALLEYSIDE = 8;
        public const int WORLD_AREA_TYPE_FOREST = 9;
        public const int WORLD_AREA_TYPE_PARISH_CAPITAL =10;
        public const int WORLD_AREA_TYPE_COUNTY_CAPITAL =11;
        public const int WORLD_AREA_TYPE_PROVINCE_CAPITAL =12;
        public const int WORLD_AREA_TYPE_COUNTRY_CAPITAL =13;

        public const int MAP_SUB_TYPE_BALANCED = 0;
        public const int MAP_SUB_TYPE_FOOD_PRODUCTIONS = 1;
        public const int MAP_SUB_TYPE_WOOD_PRODUCTION = 2;

        public int[][] mapData;
        public Point[] treeLocationArray;
        public string layoutFilename;
        public Point townHallLocation;

        /// <summary>
        /// Returns a VillageLayoutNew carrying the copied grid and scalar fields. treeLocationArray
        /// and townHallLocation are not carried over, so the new object rebuilds its tree cache
        /// when searched.
        /// </summary>
        public VillageLayoutNew createClone ()
        {
            VillageLayoutNew cloneLayout = new VillageLayoutNew ();
            cloneLayout.mapData = getClonedMapData ();
            cloneLayout.gridWidth = gridWidth;
            cloneLayout.gridHeight = gridHeight;
            cloneLayout.worldAreaType = worldAreaType;
            cloneLayout.mapSubType = mapSubType;
            cloneLayout.layoutFilename = layoutFilename;

            return cloneLayout;
        }


        /// <summary>
        /// Same fixed 128 x 64 deep copy as in VillageLayoutNew, with the same requirement that
        /// mapData be at least that large.
        /// </summary>
        public int[][] getClonedMapData  ()
        {
            int[][] data = new int[VILLAGE_MAP_HEIGHT][];
            for (int i = 0; i < VILLAGE_MAP_HEIGHT; i++) {
                data [i] = new int[VILLAGE_MAP_WIDTH];
            }

            for (int r = 0; r < VILLAGE_MAP_HEIGHT; r++) {
                for (int c = 0; c < VILLAGE_MAP_WIDTH; c++) {
                    data [r] [c] = mapData [r] [c];
                }
            }

            return data;
        }
        /// <summary>
        /// Same nearest-flagged-cell search and lazy cache as VillageLayoutNew, with the same tie
        /// and fallback rules, working directly on Point.
        /// </summary>
        public Point findClosestTree (Point from)
        {
            if (treeLocationArray == null) {
                List<Point> trees = new List<Point> ();
                for (int r = 0; r < VILLAGE_MAP_HEIGHT; r++) {
                    for (int c = 0; c < VILLAGE_MAP_WIDTH; c++) {
                        if ((mapData [r] [c] & 1) != 0) {
                            Point pos = new Point (c, r);
                            trees.Add (pos);
                        }
                    }
                }
                treeLocationArray = trees.ToArray ();
            }
            int tkey = -1;
            int min = 1000000;
            int index = 0;
            foreach (Point position in treeLocationArray) {
                int hypotenuse = (position.X - from.X) * (position.X - from.X) + (position.Y - from.Y) * (position.Y - from.Y);
                if (hypotenuse < min) {
                    tkey = index;
                    min = hypotenuse;
                }

                index++;
            }
            if (tkey >= 0) {
                return treeLocationArray [tkey];
            }
            return from;
        }

        /// <summary>
        /// The file must hold a VillageLayout or the cast throws. The using declaration closes the
        /// stream either way, and the caller's reference is replaced only on success.
        /// </summary>
        public static void loadLayout (string filename, ref VillageLayout villageLayout)
        {
            using Stream stream = new FileStream (filename, FileMode.Open, FileAccess.Read);
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ();
            villageLayout = (VillageLayout)formatter.Deserialize (stream);
            stream.Close ();
        }

        /// <summary>
        /// Takes and writes a VillageLayoutNew, so its output matches the cast in
        /// VillageLayoutNew.loadLayout rather than this class's loadLayout.
        /// </summary>
        public static void saveLayout (string filename, ref VillageLayoutNew villageLayout)
        {
            Stream stream = new FileStream (filename, FileMode.Create);
            IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter ();
            formatter.Serialize (stream, villageLayout);
            stream.Close ();
        }

        /// <summary>
        /// Applies the same per-type terrain rules as
        /// VillageLayoutNew.checkBuildingAgainstLandscape. A change to one should be mirrored in
        /// the other so both classes accept the same placements.
        /// </summary>
        public static ErrorCodes.ErrorCode checkBuildingAgainstLandscape (int[][] mapLayout,
            int[] buildingArray, Point buildingLocation, int buildingType, int gWidth,int gHeight)
        {
            bool checkedSpace = false; //if no valid spaced are checked then its an issue.
            int buildingSize = buildingArray.Length / 2;
            switch (buildingType) {
                case 6:
                case 21:
                    int treeCount = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] & 16424) != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe]
                                    & 1) != 0) {
                                treeCount++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if ( treeCount < 1){
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                    }
                    break;
                case 7:
                    int stoneCount = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] & 20520) != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout[ye] [xe] & 2) != 0) {
                                stoneCount++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if( stoneCount < 2 ){
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE;
                    }
                    break;
                case 8:
                case 26:
                    int ironCount = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] & 20520) != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe] &
                                    4) != 0) {
                                ironCount++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if( ironCount < 2 ){
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_IRON;
                    }
                    break;
                case 9:
                    int stoneCount9 = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] &
                                20512)
                                != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe] &
                                8
                                   ) != 0) {
                                stoneCount9++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if (stoneCount9 < 2) {
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE;
                    }
                    break;
                case 18:
                    int waterCount18 = 0;
                    int dryCount18 = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] &
                                20488)
                                != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe] & 32
                                   ) != 0) {
                                waterCount18++;
                            }
                            if ((mapLayout [ye] [xe] ) == 0) {
                                dryCount18++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if (waterCount18 < 4) {
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                    }
                    break;
                case 23:
                    int waterCount23 = 0;
                    int dryCount23 = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] &
                                20488)
                                != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe] & 32
                                   ) != 0) {
                                waterCount23++;
                            }
                            if ((mapLayout [ye] [xe] ) == 0) {
                                dryCount23++;
                            }
                            checkedSpace = true;
                        }
                    }
                    if (waterCount23 < 4) {
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                    }
                    break;
                case 24:
                case 25:
                    int waterCount24 = 0;
                    int dryCount24 = 0;
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] &
                                20488)
                                != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            if ((mapLayout [ye] [xe] & 32
                                   ) != 0) {
                                waterCount24++;
                            }
                            if ((mapLayout [ye] [xe] ) == 0) {
                                dryCount24++;
                            }
                            checkedSpace = true;
                        }
                    }
                    // Both thresholds must hold: eight or more bit-32 cells and four or more
                    // exactly-zero cells.
                    if (waterCount24 < 8 || dryCount24 < 4) {
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER;
                    }
                    break;
                default:
                    for (int c = 0; c < buildingSize; c++) {
                        int xe = buildingLocation.X + buildingArray [c * 2];
                        int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                        if (xe >= 0 && ye >= 0 && xe < gWidth && ye < gHeight) {
                            if ((mapLayout [ye] [xe] &
                                    20520)
                                != 0) {
                                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
                            }
                            checkedSpace = true;
                        }
                    }
                    break;
            }
            // Rejects empty or wholly off-grid footprints, as the newer class does.
            if (!checkedSpace) {
                return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC;
            }
            return ErrorCodes.ErrorCode.OK;
        }
        /// <summary>
        /// Same exact-value test against 16384 as in VillageLayoutNew. Footprint cells outside
        /// mapLayout are skipped.
        /// </summary>
        public static ErrorCodes.ErrorCode checkBuildingAgainstOtherBuildings (int[][] mapLayout,
            int[] buildingArray, Point buildingLocation, int buildingType)
        {
            int buildingSize = buildingArray.Length / 2;
            for (int c = 0; c < buildingSize; c++) {
                int xe = buildingLocation.X + buildingArray [c * 2];
                int ye = buildingLocation.Y + buildingArray [c * 2 + 1];
                if (xe >= 0 && ye >= 0 && ye < mapLayout.Length && xe < mapLayout [ye].Length) {
                    if ((mapLayout [ye] [xe]  ) ==
                            16384  ) {
                        return ErrorCodes.ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_BUILDINGS_ALREADY_HERE;
                    }
                }
            }
            return ErrorCodes.ErrorCode.OK;
        }
    }


}
