/*
 * Builds neighbour rules for placing terrain tiles. Each rule lists offsets that must hold tiles
 * of a TerrainGroup, and offsets where such a tile rules the pattern out. InitializeTerrainLookups
 * returns 13 rules, the same count as a TerrainGroup tile array. Callers test a cell against a
 * MapData with FillsContain and EmptiesContain.
 */
using UnityEngine;
using System;

namespace SpriteTile
{
    public class TerrainLookup
    {
        public Int2[] fills;
        public Int2[] empties;

        public TerrainLookup(Int2[] fills, Int2[] empties)
        {
            this.fills = fills;
            this.empties = empties;
        }

        /// <summary>
        /// True only if every fill offset lands on a group tile; an empty fills array gives true.
        /// </summary>
        public bool FillsContain(Int2 p, MapData map, TerrainGroup tGroup)
        {
            for (int i = 0; i < fills.Length; i++)
            {
                if (!tGroup.Contains(CheckTile(p + fills[i], map)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True if any empty offset lands on a group tile, which means the rule does not match; an
        /// empty array gives false.
        /// </summary>
        public bool EmptiesContain(Int2 p, MapData map, TerrainGroup tGroup)
        {
            for (int i = 0; i < empties.Length; i++)
            {
                if (tGroup.Contains(CheckTile(p + empties[i], map)))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Outside the map it returns (-1, -1), so edge neighbours count as outside the group
        /// unless the group contains that value.
        /// </summary>
        private static TileInfo CheckTile(Int2 p, MapData map)
        {
            if (p.x < 0 || p.y < 0 || p.x >= map.mapSize.x || p.y >= map.mapSize.y)
                return new TileInfo(-1, -1);

            return map.GetTile(p);
        }


        public static TerrainLookup[] InitializeTerrainLookups()
        {
            // Entries 0-3 need two orthogonal neighbours and the diagonal between them, with the
            // other two orthogonals outside. Entries 4-7 need all four orthogonals with one
            // specific diagonal outside. Entries 8-11 need three sides and their diagonals, with
            // the fourth side outside. Entry 12 needs all eight neighbours and has no empties.
            TerrainLookup[] tLook = new TerrainLookup[13];
            tLook[0] = new TerrainLookup(new Int2[] { Int2.right, Int2.down, Int2.downRight }, new Int2[] { Int2.left, Int2.up });
            tLook[1] = new TerrainLookup(new Int2[] { Int2.left, Int2.down, Int2.downLeft }, new Int2[] { Int2.right, Int2.up });
            tLook[2] = new TerrainLookup(new Int2[] { Int2.right, Int2.up, Int2.upRight }, new Int2[] { Int2.left, Int2.down });
            tLook[3] = new TerrainLookup(new Int2[] { Int2.left, Int2.up, Int2.upLeft }, new Int2[] { Int2.right, Int2.down });
            tLook[4] = new TerrainLookup(new Int2[] { Int2.left, Int2.right, Int2.up, Int2.down }, new Int2[] { Int2.downRight });
            tLook[5] = new TerrainLookup(new Int2[] { Int2.left, Int2.right, Int2.up, Int2.down }, new Int2[] { Int2.downLeft });
            tLook[6] = new TerrainLookup(new Int2[] { Int2.left, Int2.right, Int2.up, Int2.down }, new Int2[] { Int2.upRight });
            tLook[7] = new TerrainLookup(new Int2[] { Int2.left, Int2.right, Int2.up, Int2.down }, new Int2[] { Int2.upLeft });
            tLook[8] = new TerrainLookup(new Int2[] { Int2.left, Int2.right, Int2.down, Int2.downLeft, Int2.downRight }, new Int2[] { Int2.up });
            tLook[9] = new TerrainLookup(new Int2[] { Int2.right, Int2.up, Int2.down, Int2.upRight, Int2.downRight }, new Int2[] { Int2.left });
            tLook[10] = new TerrainLookup(new Int2[] { Int2.left, Int2.right, Int2.up, Int2.upLeft, Int2.upRight }, new Int2[] { Int2.down });
            tLook[11] = new TerrainLookup(new Int2[] { Int2.left, Int2.up, Int2.down, Int2.upLeft, Int2.downLeft }, new Int2[] { Int2.right });
            tLook[12] = new TerrainLookup(new Int2[] { Int2.left, Int2.right, Int2.up, Int2.down, Int2.upLeft, Int2.upRight, Int2.downLeft, Int2.downRight }, new Int2[] { });


            return tLook;
        }
    }
}
