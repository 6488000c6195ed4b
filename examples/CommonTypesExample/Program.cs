// Lists the world maps read from the embedded resource, then round-trips a small castle map
// through CastlesCommon.compressCastleData and decompressCastleData.
using System;
using System.Linq;
using CommonTypes;

namespace CommonTypesExample
{
    static class Program
    {
        static void Main()
        {
            // The loop treats every id from 0 up to numMapTypes() - 1 as a valid getMapData
            // argument.
            var worlds = new WorldMapTypes();
            for (int id = 0; id < worlds.numMapTypes(); id++)
            {
                WorldMapType map = worlds.getMapData(id);
                Console.WriteLine("world " + map.worldID + ": " + map.mapName + " (" + map.tileMapWidth + "x" +
                    map.tileMapHeight + ", " + map.startingCounties.Count + " starting counties)");
            }

            // A full GRIDSIZE by GRIDSIZE byte map, indexed y * GRIDSIZE + x.
            byte[] castle = new byte[CastlesCommon.GRIDSIZE * CastlesCommon.GRIDSIZE];
            // Places twenty stone wall tiles on row 50, from x 40 to 59, and leaves every other
            // byte as it was created.
            for (int x = 40; x < 60; x++) castle[50 * CastlesCommon.GRIDSIZE + x] = CastlesCommon.CASTLE_PIECE_STONE_WALL;
            byte[] packed = CastlesCommon.compressCastleData(castle);
            byte[] unpacked = CastlesCommon.decompressCastleData(packed);
            // SequenceEqual compares byte by byte, so "identical" means the compress and
            // decompress round trip kept every tile of this map.
            Console.WriteLine("castle map: " + castle.Length + " bytes, compressed " + packed.Length +
                " bytes, decompressed " + unpacked.Length + " bytes, " + (unpacked.SequenceEqual(castle) ? "identical" : "different"));
        }
    }
}
