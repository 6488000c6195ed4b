/*
 * Checks the shared game rules against fixed inputs and hand-worked expected numbers, through
 * castle grids and combat rebuilds, costs, compression, trading, text lookup, world and village
 * maps, and reply flags. Most facts build small inputs inline and assert on return values. A few
 * write temporary files and delete them afterwards. The localisation fact replaces the
 * process-wide language table and resets it in a finally block; the assembly attribute runs facts
 * one at a time, so no other fact reads that table while it is swapped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using CommonTypes;
using ErrorCodes;
using Xunit;

// Localisation tests swap the process-wide language table.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CommonTypes.Tests
{
    public class CastleDesignTests
    {
        static CastleElement Piece(int type, int x, int y, long id) => new CastleElement { elementType = (byte)type, xPos = (byte)x, yPos = (byte)y, elementID = id };

        [Fact]
        public void LayoutDrawsFootprintsAndLeavesTroopsOffTheMap()
        {
            // A keep, a one-tile stone wall and a defender archer with ids 1 to 3; the archer is a
            // troop type, so addElements files it in troopMap and leaves map and elemMap untouched
            // at 70,70.
            var elements = new List<CastleElement> { Piece(CastlesCommon.CASTLE_PIECE_KEEP1, 40, 40, 1), Piece(CastlesCommon.CASTLE_PIECE_STONE_WALL, 60, 60, 2), Piece(CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER, 70, 70, 3) };
            CastleLayout layout = CastlesCommon.buildCastleLayoutCombat(elements);
            // The keep at 40,40 is moved by getElementSize to the origin 38,37 with size 6, so it
            // covers x 38 to 43 and y 37 to 42; 43,42 is its far corner and 44,42 lies just
            // outside.
            Assert.Equal(CastlesCommon.CASTLE_PIECE_KEEP1, layout.map[38, 37]);
            Assert.Equal(CastlesCommon.CASTLE_PIECE_KEEP1, layout.map[43, 42]);
            Assert.Equal(0, layout.map[44, 42]);
            Assert.Equal(2L, layout.elemMap[60, 60]);
            Assert.Equal(0, layout.map[70, 70]);
            // 37 occupied tiles: 36 from the keep's 6 by 6 footprint plus the wall's single tile;
            // the troop adds none because createSparseArray reads only map.
            Assert.Equal(37, layout.sparseArray.Count);
            Assert.Equal(3, layout.elements.Count);

            // Rebuilding from the wall alone takes the keep off the map, yet with the flag false
            // the test expects the sparse list to keep its 37 entries even though the keep's tiles
            // are now blank.
            CastlesCommon.buildCastleLayoutCombatRebuild(new List<CastleElement> { elements[1] }, ref layout, false);
            Assert.Equal(0, layout.map[40, 40]);
            Assert.Equal(37, layout.sparseArray.Count);
            // With the flag true the list is expected to hold only the wall's tile.
            CastlesCommon.buildCastleLayoutCombatRebuild(new List<CastleElement> { elements[1] }, ref layout, true);
            Assert.Single(layout.sparseArray);
        }

        [Fact]
        public void TypeChecksSizesAndTileCount()
        {
            int x = 40, y = 40;
            // Through the ref parameters, getElementSize returns the footprint size and moves x,y
            // to the footprint's top-left corner.
            Assert.Equal(6, CastlesCommon.getElementSize(CastlesCommon.CASTLE_PIECE_KEEP1, ref x, ref y));
            Assert.Equal((38, 37), (x, y));
            Assert.True(CastlesCommon.isTower(CastlesCommon.CASTLE_PIECE_STONE_TOWER4));
            // STONE_TOWER5 is not counted as a tower, although STONE_TOWER4 is.
            Assert.False(CastlesCommon.isTower(CastlesCommon.CASTLE_PIECE_STONE_TOWER5));
            Assert.True(CastlesCommon.isTroop(CastlesCommon.CASTLE_UNIT_ATTACKER_PIKEMAN));
            Assert.True(CastlesCommon.isGatehouse(CastlesCommon.CASTLE_PIECE_GATE_HOUSE_NS));
            var elements = new List<CastleElement> { Piece(CastlesCommon.CASTLE_PIECE_KEEP1, 40, 40, 1), Piece(CastlesCommon.CASTLE_PIECE_GATE_HOUSE_NS, 50, 50, 2), Piece(CastlesCommon.CASTLE_PIECE_STONE_WALL, 60, 60, 3), Piece(CastlesCommon.CASTLE_UNIT_ATTACKER_PIKEMAN, 1, 1, 4) };
            // Four elements, one of them a troop, are expected to give 4, so this is not a count
            // of grid cells: the keep alone covers 36.
            Assert.Equal(4, CastlesCommon.countCastleTiles(elements));
        }

        [Fact]
        public void PlacementAndLandAdditions()
        {
            // 200,200 lies outside the 118 by 118 grid.
            Assert.False(CastlesCommon.validatePlacement(CastlesCommon.CASTLE_PIECE_STONE_WALL, 200, 200));
            var elements = new List<CastleElement>();
            // Forest land is expected to add at least one element, every one a rock in the range
            // damageElement refuses to damage; lowland adds none.
            CastlesCommon.addLandTypeAdditions(elements, VillageLayout.WORLD_AREA_TYPE_FOREST);
            Assert.NotEmpty(elements);
            Assert.All(elements, e => Assert.InRange(e.elementType, CastlesCommon.CASTLE_PIECE_ROCK_SMALL_1, CastlesCommon.CASTLE_PIECE_ROCK_END));
            var none = new List<CastleElement>();
            CastlesCommon.addLandTypeAdditions(none, VillageLayout.WORLD_AREA_TYPE_LOWLAND);
            Assert.Empty(none);
        }
    }

    public class ConstructionTests
    {
        [Fact]
        public void TimeAndCostFromWorldSettings()
        {
            // Only the fields the stone wall and turret need are set; every other setting stays
            // zero.
            var world = new WorldData { castleConstrTime_StoneWall = 100, castleCost_StoneWall = 12, castleCost_Turret_Wood = 3, castleCost_Turret_Stone = 4 };
            // Research level 2 maps to 0.9 in ResearchData.CastleConstructionTimes, so 100 gives
            // 90; a card holder with no cards leaves it there.
            Assert.Equal(90, CastlesCommon.calcConstrTime(world, CastlesCommon.CASTLE_PIECE_STONE_WALL, 2, false, new CardData()), 6);
            // The chest is expected to take no time, and a null card holder is accepted.
            Assert.Equal(0, CastlesCommon.calcConstrTime(world, CastlesCommon.CASTLE_PIECE_CHEST, 0, false, null));
            var card = new CardData { cards = new[] { CardTypes.CARDTYPE_CASTLE_CONSTRUCTION }, cardsExpiry = new[] { DateTime.Now.AddHours(1) } };
            // An unexpired construction card at research level 0 halves the base time from 100 to
            // 50.
            Assert.Equal(50, CastlesCommon.calcConstrTime(world, CastlesCommon.CASTLE_PIECE_STONE_WALL, 0, false, card), 6);

            int wood = 0, stone = 0, gold = 0, oil = 0, iron = 0;
            // The turret is expected to take wood and stone from the two turret cost fields, 3 and
            // 4, and no gold.
            CastlesCommon.getConstrCost(world, CastlesCommon.CASTLE_PIECE_TURRET, ref wood, ref stone, ref gold, ref oil, ref iron);
            Assert.Equal((3, 4, 0), (wood, stone, gold));
        }
    }

    public class BattleHonourTests
    {
        [Fact]
        public void HonourCostIsBaseTimesFactors()
        {
            // Base cost 10 for rank 5, times 2 (one village each), 1.2 (two ranks up) and 1.5 (generic attack).
            var data = new BattleHonourData { attackerRank = 5, defenderRank = 3, attackNumVillages = 1, defenderNumVillages = 1, attackType = CastlesCommon.CASTLE_ATTACK_TYPE_GENERIC_ATTACK };
            Assert.Equal(36, CastlesCommon.calcBattleHonourCost(data, 0, false));
        }
    }

    public class CompressionTests
    {
        [Fact]
        public void CastleMapRoundTripsAndCorruptDataGivesBlankMap()
        {
            // A flat grid of 118 times 118, 13924 bytes, so index 13000 lies near the end.
            byte[] map = new byte[CastlesCommon.GRIDSIZE * CastlesCommon.GRIDSIZE];
            map[5] = CastlesCommon.CASTLE_PIECE_STONE_WALL; map[6] = CastlesCommon.CASTLE_PIECE_STONE_WALL;
            map[13000] = CastlesCommon.CASTLE_PIECE_STONE_TOWER1;
            // Blank tiles make up almost all of the map, and the packed form must come out shorter
            // than the raw map.
            byte[] packed = CastlesCommon.compressCastleData(map);
            Assert.True(packed.Length < map.Length);
            Assert.Equal(map, CastlesCommon.decompressCastleData(packed));
            // A two-byte input that is not valid packed data is expected to give a blank full-size
            // map rather than an exception.
            Assert.Equal(new byte[CastlesCommon.GRIDSIZE * CastlesCommon.GRIDSIZE], CastlesCommon.decompressCastleData(new byte[] { 5, 5 }));
            // Runs of four, one and two bytes round trip through the raw encoder, as do a single
            // byte and a run of 40000 equal bytes.
            byte[] raw = { 1, 1, 1, 1, 2, 3, 3 };
            Assert.Equal(raw, RLECompress.DecodeData(RLECompress.EncodeData(raw)));
            Assert.Equal(new byte[] { 7 }, RLECompress.DecodeData(RLECompress.EncodeData(new byte[] { 7 })));
            byte[] repetitive = Enumerable.Repeat((byte)3, 40000).ToArray();
            Assert.Equal(repetitive, RLECompress.DecodeData(RLECompress.EncodeData(repetitive)));
        }
    }

    public class TradingTests
    {
        /// <summary>
        /// 40 entries cover every resource id up to CATAPULT at 33. Wood carries 100 and silk 5,
        /// and the expected formulas below use the 100 and 1 price classes for them, whose scalars
        /// are tenths: 15 is 1.5 and 10 is 1.0.
        /// </summary>
        static WorldData World()
        {
            var w = new WorldData { traderCarryingLevels = new int[40] };
            w.traderCarryingLevels[(int)ResourceTypes.WOOD] = 100;
            w.traderCarryingLevels[(int)ResourceTypes.SILK] = 5;
            w.TradingPost_100_Scalar = 15; w.TradingPost_100_Divider = 1000;
            w.TradingPost_1_Scalar = 10; w.TradingPost_1_Divider = 500;
            return w;
        }

        [Fact]
        public void GoldCostSellCostAndMaxLevel()
        {
            var w = World();
            // Wood's cap works out to (1500 + 1000) times 100, which is 250000; silk's to (1000 +
            // 2000) times 5, which is 15000.
            Assert.Equal((int)((1.5 * 1000 + 1000.0 * 1000 / 1000) * 100), TradingCalcs.calcMaxLevel(w, (int)ResourceTypes.WOOD));
            Assert.Equal((int)((1.0 * 1000 + 1000.0 * 1000 / 500) * 5), TradingCalcs.calcMaxLevel(w, (int)ResourceTypes.SILK));
            // 1000 stored over 100: ceil((sqrt(1.5^2 + 4 * 0.001 * 10) - 1.5) / 0.002) = 7, 301 - 7 = 294,
            // halved 147, plus a quarter 183.
            Assert.Equal(183, TradingCalcs.calcGoldCost(w, 1000, (int)ResourceTypes.WOOD));
            // A sell cost of 100 is expected to become 80.
            Assert.Equal(80, TradingCalcs.calcSellCost(w, 100));
        }

        [Fact]
        public void InterdictionCostByRank()
        {
            // Target rank 14 leaves the cost of 10 as it is; rank 19 raises it to 60, and the flag
            // adds another 50, making 110.
            Assert.Equal(10, TradingCalcs.adjustInterdictionCostByTargetRank(10, 14, false));
            Assert.Equal(60, TradingCalcs.adjustInterdictionCostByTargetRank(10, 19, false));
            Assert.Equal(110, TradingCalcs.adjustInterdictionCostByTargetRank(10, 19, true));
        }
    }

    public class RankingTests
    {
        [Fact]
        public void RankNamesAndCrownPrinceHonour()
        {
            // Ranks 23 and -1 are expected to have no name.
            Assert.Equal("", Rankings.getRankingName(23));
            Assert.Equal("", Rankings.getRankingName(-1, false));
            // The crown prince honour is expected to double from 25 million at 2 to 50 million at
            // 7, and to be the same at 11 as at 7.
            Assert.Equal(25000000, Rankings.calcHonourForCrownPrince(2));
            Assert.Equal(50000000, Rankings.calcHonourForCrownPrince(7));
            Assert.Equal(50000000, Rankings.calcHonourForCrownPrince(11));
        }
    }

    public class LocalisationTests
    {
        /// <summary>
        /// One row in the spreadsheet XML form the loader reads: the key cell, the text cell and an
        /// empty read-write cell.
        /// </summary>
        static string Row(string key, string text) =>
            "<Row>\n<Cell ss:StyleID=\"sTag\"><Data ss:Type=\"String\">" + key + "</Data></Cell>\n" +
            "<Cell ss:StyleID=\"sReadOnly\"><Data ss:Type=\"String\">" + text + "</Data></Cell>\n" +
            "<Cell ss:StyleID=\"sReadWrite\"><Data ss:Type=\"String\"></Data></Cell>\n</Row>\n";

        [Fact]
        public void LoadsLanguageFileAndLooksUpKeys()
        {
            // A unique temp folder for each run, with a trailing separator because the file paths
            // below are built by plain concatenation.
            string dir = Path.Combine(Path.GetTempPath(), "lang_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            // The fr file names its language in the __LanguageName row; its text is XML-escaped,
            // and the loader is expected to unescape it to "Or <1>".
            File.WriteAllText(dir + "fr.xml", Row("__LanguageName", "Francais") + Row("GENERIC_Gold", "Or &lt;1&gt;"));
            // The xx file has no __LanguageName row, and scanForLanguages is expected to leave it
            // out.
            File.WriteAllText(dir + "xx.xml", Row("GENERIC_Gold", "nameless"));
            try
            {
                SKLocalization.LoadLocalization(dir, "fr");
                Assert.True(SKLocalization.Instance.valid);
                Assert.Equal("Or <1>", SK.Text("GENERIC_Gold", "Gold"));
                // SKX.Text is expected to return XXXX for a key that SK.Text resolves to the
                // loaded text.
                Assert.Equal("XXXX", SKX.Text("GENERIC_Gold", "Gold"));
                // A missing key returns its default. A second lookup with a different default
                // still returns the first one, so the first default given for a key is kept.
                Assert.Equal("first", SK.Text("MISSING", "first"));
                Assert.Equal("first", SK.Text("MISSING", "second"));
                var langs = SKLocalization.scanForLanguages(dir);
                Assert.Equal(new[] { ("fr", "Francais") }, langs.Select(l => (l.id, l.name)));

                // Asking for a language that has no file leaves the instance marked invalid.
                SKLocalization.LoadLocalization(dir, "missing");
                Assert.False(SKLocalization.Instance.valid);
            }
            finally
            {
                // Resets the process-wide table and language id, so later facts start without a
                // loaded language.
                SKLocalization.Instance = null;
                SKLocalization.languageID = "";
                Directory.Delete(dir, true);
            }
        }
    }

    public class DisplayNameTests
    {
        [Fact]
        public void NamesAndTextKeys()
        {
            // 100 plus the APPLES id, 113, is expected to have a real stash name; 150 counts as a
            // stash and 200 does not.
            Assert.Equal("Bandit Camp", SpecialVillageTypes.getName(SpecialVillageTypes.BANDIT_CAMP, "en"));
            Assert.NotEqual("Unknown", SpecialVillageTypes.getName(100 + (int)ResourceTypes.APPLES, "en"));
            Assert.True(SpecialVillageTypes.IS_RESOURCE_STASH(150));
            Assert.False(SpecialVillageTypes.IS_RESOURCE_STASH(200));
            // Card filter 0 is NONE, and filter 101 has no name.
            Assert.Equal("NONE", CardFilters.getName(0));
            Assert.Equal("", CardFilters.getName(101));
            // Attacker and defender archers share one display string, and generic attack and
            // scouting share one label.
            Assert.Equal(CastlesCommon.getVillageTroopString(CastlesCommon.CASTLE_UNIT_ATTACKER_ARCHER), CastlesCommon.getVillageTroopString(CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER));
            Assert.NotEqual("", CastlesCommon.getPieceName(CastlesCommon.CASTLE_PIECE_STONE_WALL));
            Assert.Equal(CastlesCommon.getAttackTypeLabel(CastlesCommon.CASTLE_ATTACK_TYPE_GENERIC_ATTACK), CastlesCommon.getAttackTypeLabel(CastlesCommon.CASTLE_ATTACK_TYPE_SCOUTING));
        }
    }

    public class QuestTests
    {
        [Fact]
        public void QuestTextRewardsAndFlags()
        {
            // The unknown quest id -5 falls back to the "Unknown Quest" text and gives no rewards.
            Assert.Equal("Build an Apple Farm", Quests.getQuestText(Quests.TUTORIAL_BUILD_APPLE_FARM));
            Assert.Equal("Unknown Quest", Quests.getQuestText(-5));
            // The invariant number format fixes reward text to two decimals with a point, so 300
            // wood becomes "300.00 Wood".
            var rewards = Quests.getQuestRewards(Quests.TUTORIAL_BUILD_WOODCUTTER, true, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            Assert.Equal(new[] { "300.00 Wood", "100.00 Stone" }, rewards.Select(r => r.explanation));
            Assert.Empty(Quests.getQuestRewards(-5, true, null));
            // The honour-tab quest maps to an objective flag and back again; the apple farm quest
            // has no flag and gives -1.
            int flag = Quests.getQuestObjectiveFlag(Quests.TUTORIAL_GOTO_HONOUR_TAB);
            Assert.Equal(QuestStatusFlags.HONOUR_TAB_VISITED, flag);
            Assert.Equal(Quests.TUTORIAL_GOTO_HONOUR_TAB, Quests.getQuestFromObjectiveFlag(flag));
            Assert.Equal(-1, Quests.getQuestObjectiveFlag(Quests.TUTORIAL_BUILD_APPLE_FARM));
        }

        [Fact]
        public void TutorialStageFlow()
        {
            // Stage 7 is expected to lead to the woodsmanship card stage, and claiming your reward
            // to the woodcutter quests.
            Assert.Equal(Tutorials.STAGE_QUESTS_PLAY_WOODSMANSHIP_CARD, Tutorials.getNextTutorial(7));
            Assert.Equal(Tutorials.STAGE_QUESTS_WOODCUTTER, Tutorials.getNextTutorial(Tutorials.STAGE_CLAIMING_YOUR_REWARD));
            // The apple farm stage belongs to quest 1, and an argument of 14 maps to the
            // popularity stage.
            Assert.Equal(1, Tutorials.getTutorialQuest(Tutorials.STAGE_QUESTS_APPLE_FARM));
            Assert.Equal(Tutorials.STAGE_QUESTS_INCREASE_POPULARITY, Tutorials.getQuestsTutorialStage(14));
            Assert.Equal("Wood needed", Tutorials.getTutorialHeaderText(Tutorials.STAGE_QUESTS_WOODCUTTER));
        }
    }

    public class WorldMapTests
    {
        [Fact]
        public void ResourceYieldsThreeWorldsWithCounties()
        {
            var maps = new WorldMapTypes();
            // Three worlds, ids 0 to 2, each with at least one starting county and none set to -1.
            Assert.Equal(3, maps.numMapTypes());
            for (int id = 0; id < 3; id++)
            {
                Assert.Equal(id, maps.getMapData(id).worldID);
                Assert.NotEmpty(maps.getMapData(id).startingCounties);
                Assert.DoesNotContain(-1, maps.getMapData(id).startingCounties);
            }
            // An id past the known maps gives map data with zero width instead of an exception.
            Assert.Equal(0, maps.getMapData(7).tileMapWidth);
        }

        [Fact]
        public void IslandsAndSeaTravel()
        {
            // With these arguments 1300 is expected to count as island travel and 1399 not.
            Assert.True(WorldMapTypes.isIslandTravel(1300, 26, 0));
            Assert.False(WorldMapTypes.isIslandTravel(1399, 26, 0));
            var start = new DateTime(2026, 1, 1);
            // 79 hours after the start, the condition picked from the list 0, 1, 2 is expected to
            // be 1.
            Assert.Equal(1, WorldMapTypes.getSeaConditions(start, start.AddHours(19).AddDays(2.5), new[] { 0, 1, 2 }));
            // A factor of 2 turns 10 into 3.3, and -9 turns it into 50.
            Assert.Equal(3.3, WorldMapTypes.adjustTravelTimes(10.0, 2), 6);
            Assert.Equal(50.0, WorldMapTypes.adjustTravelTimes(10.0, -9), 6);
        }
    }

    public class VillageTerrainTests
    {
        static int[][] Map()
        {
            // Rows are indexed by y and columns by x: mapData[10][20] is the tile at Point(20, 10)
            // below.
            var map = new int[VillageLayout.VILLAGE_MAP_HEIGHT][];
            for (int r = 0; r < map.Length; r++) map[r] = new int[VillageLayout.VILLAGE_MAP_WIDTH];
            return map;
        }

        [Fact]
        public void PlacementChecksReturnErrorCodes()
        {
            var map = Map();
            // Read as x,y offset pairs, the footprint covers its anchor and the tile to the right,
            // so the 8 at [3][2] only matters for the anchor at 2,3.
            int[] footprint = { 0, 0, 1, 0 };
            // On a blank map, building type 7 fails the stone check.
            Assert.Equal(ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE, VillageLayout.checkBuildingAgainstLandscape(map, footprint, new Point(3, 3), 7, 64, 128));
            // Sets row 3, columns 3 and 4, to the terrain the type 7 check accepts, and column 2
            // to a value it rejects.
            map[3][3] = 2; map[3][4] = 2; map[3][2] = 8;
            Assert.Equal(ErrorCode.OK, VillageLayout.checkBuildingAgainstLandscape(map, footprint, new Point(3, 3), 7, 64, 128));
            Assert.Equal(ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC, VillageLayout.checkBuildingAgainstLandscape(map, footprint, new Point(2, 3), 7, 64, 128));
            // 16384 on one of the two covered cells makes the buildings check fail.
            map[3][4] = 16384;
            Assert.Equal(ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_BUILDINGS_ALREADY_HERE, VillageLayout.checkBuildingAgainstOtherBuildings(map, footprint, new Point(3, 3), 7));
            // A footprint reaching past the right edge is checked on its cells inside the map only.
            var edge = new Point(VillageLayout.VILLAGE_MAP_WIDTH - 1, 3);
            Assert.Equal(ErrorCode.OK, VillageLayout.checkBuildingAgainstOtherBuildings(map, footprint, edge, 7));
            // Both layout classes are expected to agree on the edge case.
            Assert.Equal(ErrorCode.OK, VillageLayoutNew.checkBuildingAgainstOtherBuildings(map, footprint, edge, 7));
        }

        [Fact]
        public void ClosestTreeCloneSaveAndLoad()
        {
            var layout = new VillageLayoutNew { mapData = Map(), worldAreaType = 4, layoutFilename = "v.lay" };
            layout.mapData[10][20] = 1;
            layout.mapData[50][5] = 1;
            // From 18,12 the tree at 20,10 is 2 tiles off on each axis, while the tree at 5,50 is
            // far off, so 20,10 is picked.
            Assert.Equal(new Point(20, 10), layout.findClosestTree(new Point(18, 12)));

            // The clone must copy the row arrays too: writing into it leaves the original's tile
            // at zero.
            VillageLayoutNew clone = layout.createClone();
            clone.mapData[0][0] = 9;
            Assert.Equal(0, layout.mapData[0][0]);

            string file = Path.Combine(Path.GetTempPath(), "layout_" + Guid.NewGuid().ToString("N"));
            // saveLayout takes the layout by ref, and loadLayout fills the null reference, so
            // loaded is set only by that call.
            VillageLayoutNew.saveLayout(file, ref layout);
            VillageLayoutNew loaded = null;
            VillageLayoutNew.loadLayout(file, ref loaded);
            File.Delete(file);
            Assert.Equal(4, loaded.worldAreaType);
            Assert.Equal("v.lay", loaded.layoutFilename);
            Assert.Equal(layout.mapData.SelectMany(r => r), loaded.mapData.SelectMany(r => r));
        }
    }

    public class WallInfoTests
    {
        [Fact]
        public void DonationEntryUsesCarryingLevelAndSlot()
        {
            var world = new WorldData { traderCarryingLevels = new int[40] };
            world.traderCarryingLevels[(int)ResourceTypes.STONE] = 100;
            var wall = new WallInfo();
            // 500 stone over a carrying level of 100 is expected to give 5.0 in fData1, while
            // detail2 keeps the raw 500.
            wall.createParishCapitalDonateResources(3, 9, 1, (int)ResourceTypes.STONE, 500, world);
            Assert.Equal(5.0, wall.fData1);
            Assert.Equal(500, wall.detailedInfo.detail2);
        }
    }

    public class FlagAndAvatarTests
    {
        [Fact]
        public void FlagPackingAndColourMap()
        {
            // Packs a flag design and four colour indices into one int; unpacking gives back the
            // same five values.
            int packed = FactionData.createFlagData(5, 1, 2, 3, 4);
            Assert.Equal(135807109, packed);
            int f = 0, c1 = 0, c2 = 0, c3 = 0, c4 = 0;
            FactionData.getFlagData(packed, ref f, ref c1, ref c2, ref c3, ref c4);
            Assert.Equal((5, 1, 2, 3, 4), (f, c1, c2, c3, c4));
            // The colour map is expected to hold colour index 1 as a new colour, and index 40 to
            // give the same colour as 0.
            var map = FactionData.getColourMap(packed);
            Assert.Contains(map, m => m.NewColor.ToArgb() == FactionData.getColour(1).ToArgb());
            Assert.Equal(FactionData.getColour(0), FactionData.getColour(40));
        }

        [Fact]
        public void AvatarColoursOutsideRangeAreReset()
        {
            var avatar = new AvatarData();
            // A body colour outside the allowed range is expected to be brought back into range by
            // validateColours; a clone keeps equal hair colour ranges.
            avatar.BodyColour = Color.FromArgb(1, 2, 3);
            avatar.validateColours();
            Assert.True(avatar.contains(avatar.BodyColour, avatar.getBodyColourRange()));
            Assert.True(AvatarData.compare(avatar.getHairColourRange(), avatar.clone().getHairColourRange()));
        }
    }

    public class CatapultAndTroopTests
    {
        [Fact]
        public void AimingClampsToFieldAndTalliesByUnit()
        {
            var t = new CatapultTarget();
            // A catapult at 10,50 is expected to get a default target of 45,50 on the same row.
            t.createDefaultLocation(10, 50, new CastleElement { xPos = 10, yPos = 50 });
            Assert.Equal((45, 50), (t.xPos, t.yPos));
            // Both pairs are 10 tiles apart on the same row, yet only the one from x 30 passes, so
            // the check depends on more than the distance.
            Assert.False(CatapultTarget.validateCatapultRange(new CastleElement { xPos = 10, yPos = 50 }, 20, 50, 40));
            Assert.True(CatapultTarget.validateCatapultRange(new CastleElement { xPos = 30, yPos = 50 }, 40, 50, 40));
            Assert.False(CatapultTarget.validateCatapultSelect(null, 85, 40));

            // Archers are read through the defender archer id and captains through the captain id;
            // the unknown id 76 counts 0, and total adds the two fields, 3 + 1.
            var count = new TroopCount { archers = 3, captains = 1 };
            Assert.Equal(3, count.byUnitID(CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER));
            Assert.Equal(1, count.byUnitID(CastlesCommon.CASTLE_UNIT_CAPTAIN_DELAY));
            Assert.Equal(0, count.byUnitID(76));
            Assert.Equal(4, count.total);
        }
    }

    public class AIWorldTests
    {
        [Fact]
        public void KnownVillagesOnlyInTheirOwnTable()
        {
            int x = -1, y = -1;
            // Village 66038 is found in the table that false selects, at 1726,139; the other table
            // has no entry, so the call returns false and x and y stay at -1.
            Assert.True(AIWorldSettings.getAIWorldVillageLocation(66038, ref x, ref y, false));
            Assert.Equal((1726, 139), (x, y));
            x = y = -1;
            Assert.False(AIWorldSettings.getAIWorldVillageLocation(66038, ref x, ref y, true));
            Assert.Equal((-1, -1), (x, y));
            Assert.False(AIWorldSettings.getAIWorldOriginalVillageLocation(1, ref x, ref y, false));
        }
    }

    public class StringTests
    {
        [Fact]
        public void ValidationAndConversion()
        {
            // Letters, spaces and digits pass, while '<' fails.
            Assert.True(StringValidation.isValidGameString("Sir Robin 2"));
            Assert.False(StringValidation.isValidGameString("a<b"));
            Assert.True(StringValidation.isValidGameString(""));
            Assert.False(StringValidation.notAllSpaces("   "));
            Assert.Equal(42, StringConv.getInt32FromString("42"));
            Assert.Equal(0, StringConv.getInt32FromString("x"));
            // A number past the int range gives 0, the same as non-numeric text.
            Assert.Equal(0, StringConv.getInt32FromString("99999999999"));
        }
    }

    public class ContestTests
    {
        [Fact]
        public void ScoresSortDescending()
        {
            // The expected order and the -50 of the last entry fit a score of the fourth argument
            // minus the third: 300, 50 and -50, sorted highest first.
            var entries = new List<ContestServerEntry> { new(1, 0, 100, 150), new(2, 0, 100, 400), new(3, 0, 500, 450) };
            entries.Sort(new ContestScoreComparer());
            Assert.Equal(new[] { 2, 1, 3 }, entries.Select(e => e.UserID));
            Assert.Equal(-50, entries[2].Score);
        }
    }

    public class HolidayAndLoggingTests
    {
        [Fact]
        public void XmasPeriodAndDelegateLogging()
        {
            // The period is checked at a time inside it, in the last hour of its final day, and on
            // the day after.
            Assert.True(HolidayPeriods.xmas(new DateTime(2026, 12, 18)));
            Assert.True(HolidayPeriods.xmas(new DateTime(2027, 1, 1, 23, 0, 0)));
            Assert.False(HolidayPeriods.xmas(new DateTime(2027, 1, 2)));

            var log = new DirectLogging();
            // Text logged before a delegate is set is dropped, not kept for later.
            log.logText("dropped");
            var seen = new List<string>();
            log.setDelegate(seen.Add);
            log.logText("kept");
            Assert.Equal(new[] { "kept" }, seen);
        }
    }

    public class ReturnDataTests
    {
        [Fact]
        public void SuccessFailureAndFlagBits()
        {
            var reply = new Common_ReturnData();
            // A new reply starts as UNKNOWN_FAILURE; SetAsFailed then clears Success but keeps the
            // OK code that SetAsSucceeded set.
            Assert.Equal(ErrorCode.UNKNOWN_FAILURE, reply.m_errorCode);
            reply.SetAsSucceeded();
            Assert.True(reply.Success);
            Assert.Equal(ErrorCode.OK, reply.m_errorCode);
            reply.SetAsFailed();
            Assert.False(reply.Success);
            Assert.Equal(ErrorCode.OK, reply.m_errorCode);

            // NewReports reads bit 0x01: with 0x03 it is true, and clearing it leaves only 0x02.
            reply.m_flags = 0x03;
            Assert.True(reply.NewReports);
            reply.NewReports = false;
            Assert.Equal(0x02, reply.m_flags);
        }
    }
}
