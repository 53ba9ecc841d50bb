/*
 * Holds terrain tile sets as arrays of 13 TileInfo slots, plus active flags. It can report whether
 * any slot has been assigned and whether a given tile belongs to the group.
 */
using System;
using System.Collections.Generic;

namespace SpriteTile
{
    public class TerrainGroup
    {
        public List<TileInfo[]> tileNumbers;

        /// <summary>
        /// Marks an unassigned slot. The default constructor fills all 13 slots with it, and
        /// Changed treats anything else as assigned.
        /// </summary>
        public static TileInfo defaultTile = new TileInfo(0, -10);
        public bool active;
        public bool oldActive;

        public TerrainGroup()
        {
            tileNumbers = new List<TileInfo[]>();

            tileNumbers.Add(new TileInfo[13]);

            for (int i = 0; i < tileNumbers[0].Length; i++)
            {
                tileNumbers[0][i] = defaultTile;
            }

            active = false;
            oldActive = false;
        }

        /// <summary>
        /// Copies each array reference into a new list. On an array whose length is not 13 it logs
        /// and returns: arrays already added are kept, the rest are dropped, and active and
        /// oldActive stay false.
        /// </summary>
        public TerrainGroup(List<TileInfo[]> tileNumbersList, bool active)
        {
            tileNumbers = new List<TileInfo[]>();

            for (int tg = 0; tg < tileNumbersList.Count; tg++)
            {
                if (tileNumbersList[tg].Length != 13)
                {
                    UnityEngine.Debug.LogError("TerrainGroup: tileNumbers array length must be 13");
                    return;
                }
                tileNumbers.Add(tileNumbersList[tg]);
            }
            this.active = active;
            oldActive = active;
        }

        public bool Changed()
        {
            if (tileNumbers == null)
                return false;

            for (int n = 0; n < tileNumbers.Count; n++)
            {
                for (int r = 0; r < tileNumbers[n].Length; r++)
                {
                    if (tileNumbers[n][r] != defaultTile)
                        return true;
                }
            }
            return false;
        }

        public bool Contains(TileInfo tInfo)
        {
            // Searches every array with Array.IndexOf, which compares using Equals, and returns
            // true at the first match in any array.
            if (tileNumbers == null)
                return false;

            for (int tg = 0; tg < tileNumbers.Count; tg++)
            {
                if (Array.IndexOf(tileNumbers[tg], tInfo) != -1)
                    return true;
            }
            return false;
        }
    }
}
