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
        // Troops standing on each tile, in the order they arrived, and the pieces by id.
        public List<CastleElement>[,] troopMap = new List<CastleElement>[CastlesCommon.GRIDSIZE, CastlesCommon.GRIDSIZE];
        private Dictionary<long, CastleElement> pieces = new Dictionary<long, CastleElement>();

        public void clearMap()
        {
            map = new byte[CastlesCommon.GRIDSIZE, CastlesCommon.GRIDSIZE];
            elemMap = new long[CastlesCommon.GRIDSIZE, CastlesCommon.GRIDSIZE];
            troopMap = new List<CastleElement>[CastlesCommon.GRIDSIZE, CastlesCommon.GRIDSIZE];
            pieces.Clear();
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
        /// Adds the elements and draws each castle piece's footprint into the map, and each troop
        /// onto its tile; tiles off the grid are left out.
        /// </summary>
        public void addElements(List<CastleElement> newElements)
        {
            foreach (CastleElement element in newElements)
            {
                elements.Add(element);
                if (element.elementType >= CastlesCommon.CASTLE_UNITS)
                {
                    if (inGrid(element.xPos, element.yPos))
                        (troopMap[element.xPos, element.yPos] ??= new List<CastleElement>()).Add(element);
                    continue;
                }
                pieces[element.elementID] = element;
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

        private static bool inGrid(int x, int y)
        {
            return x >= 0 && y >= 0 && x < CastlesCommon.GRIDSIZE && y < CastlesCommon.GRIDSIZE;
        }

        public byte getElementType(int x, int y)
        {
            return inGrid(x, y) ? map[x, y] : (byte)CastlesCommon.CASTLE_PIECE_BLANK;
        }

        /// <summary>
        /// Adds damage to the piece covering the tile and returns its total damage, or -1 with no
        /// element when there is none to damage: blank ground, the keep, rocks, and for missiles
        /// also moats and pits.
        /// </summary>
        public float damageElement(int x, int y, out CastleElement element, float damage, bool fromMissile)
        {
            element = null;
            int type = getElementType(x, y);
            if (type <= CastlesCommon.CASTLE_PIECE_KEEP10 ||
                (type >= CastlesCommon.CASTLE_PIECE_ROCK_SMALL_1 && type <= CastlesCommon.CASTLE_PIECE_ROCK_END) ||
                (fromMissile && (type == CastlesCommon.CASTLE_PIECE_MOAT || type == CastlesCommon.CASTLE_PIECE_PIT)) ||
                !pieces.TryGetValue(elemMap[x, y], out element))
                return -1f;
            element.damage += damage;
            return element.damage;
        }

        /// <summary>
        /// The first troop that arrived on the tile, or null.
        /// </summary>
        public CastleElement getTroopElement(int x, int y)
        {
            List<CastleElement> troops = inGrid(x, y) ? troopMap[x, y] : null;
            return troops != null && troops.Count > 0 ? troops[0] : null;
        }

        /// <summary>
        /// Adds damage to the first troop on the tile and returns its total damage, or -1 with no
        /// troop when the tile is empty.
        /// </summary>
        public float damageTroop(int x, int y, out CastleElement troop, float damage)
        {
            troop = getTroopElement(x, y);
            if (troop == null)
                return -1f;
            troop.damage += damage;
            return troop.damage;
        }

        public bool isAttacker(int x, int y)
        {
            return hasTroop(x, y, CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT, CastlesCommon.CASTLE_UNIT_MAX_VALUE);
        }

        public bool isDefender(int x, int y)
        {
            return hasTroop(x, y, CastlesCommon.CASTLE_UNITS + 1, CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT);
        }

        // True when a troop with a type from minType up to (not including) maxType stands on the tile.
        private bool hasTroop(int x, int y, int minType, int maxType)
        {
            List<CastleElement> troops = inGrid(x, y) ? troopMap[x, y] : null;
            return troops != null && troops.Exists(t => t.elementType >= minType && t.elementType < maxType);
        }

        public void removeTroop(int x, int y, long elementID)
        {
            if (inGrid(x, y) && troopMap[x, y] != null)
                troopMap[x, y].RemoveAll(t => t.elementID == elementID);
            elements.RemoveAll(e => e.elementID == elementID && e.elementType >= CastlesCommon.CASTLE_UNITS);
        }
    }
}
