using System.Collections.Generic;

namespace CommonTypes
{
    /// <summary>
    /// The castle grid (118 by 118): for each tile the type and id of the castle piece covering
    /// it. Troops are kept in the element list and never drawn into the map.
    /// </summary>
    public class CastleLayout
    {
        public byte[,] map = new byte[CastlesCommon.GRIDSIZE, CastlesCommon.GRIDSIZE];
        public long[,] elemMap = new long[CastlesCommon.GRIDSIZE, CastlesCommon.GRIDSIZE];
        public List<CastleElement> elements = new List<CastleElement>();
        // Occupied tiles of the map, as x * GRIDSIZE + y, for combat to walk.
        public List<int> sparseArray = new List<int>();

        public void clearMap()
        {
            map = new byte[CastlesCommon.GRIDSIZE, CastlesCommon.GRIDSIZE];
            elemMap = new long[CastlesCommon.GRIDSIZE, CastlesCommon.GRIDSIZE];
            elements.Clear();
        }

        /// <summary>
        /// Clears the map; the sparse array only when fullClear is set.
        /// </summary>
        public void clearMapCombat(bool fullClear)
        {
            clearMap();
            if (fullClear)
                sparseArray.Clear();
        }

        /// <summary>
        /// Adds the elements and draws each castle piece's footprint into the map; tiles off the
        /// grid are left out.
        /// </summary>
        public void addElements(List<CastleElement> newElements)
        {
            foreach (CastleElement element in newElements)
            {
                elements.Add(element);
                if (element.elementType >= CastlesCommon.CASTLE_UNITS)
                    continue;
                int x = element.xPos;
                int y = element.yPos;
                int size = CastlesCommon.getElementSize(element.elementType, ref x, ref y);
                for (int ix = x; ix < x + size; ix++)
                {
                    for (int iy = y; iy < y + size; iy++)
                    {
                        if (ix < 0 || iy < 0 || ix >= CastlesCommon.GRIDSIZE || iy >= CastlesCommon.GRIDSIZE)
                            continue;
                        map[ix, iy] = element.elementType;
                        elemMap[ix, iy] = element.elementID;
                    }
                }
            }
        }

        public void addElementsNoMap(List<CastleElement> newElements)
        {
            elements.AddRange(newElements);
        }

        public void createSparseArray()
        {
            sparseArray.Clear();
            for (int x = 0; x < CastlesCommon.GRIDSIZE; x++)
                for (int y = 0; y < CastlesCommon.GRIDSIZE; y++)
                    if (map[x, y] != CastlesCommon.CASTLE_PIECE_BLANK)
                        sparseArray.Add(x * CastlesCommon.GRIDSIZE + y);
        }

        public void rebuildSparseArray()
        {
            createSparseArray();
        }
    }
}
