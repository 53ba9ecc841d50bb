/*
 * Tests of terrain groups and of the 13 terrain lookups. Two tests check an empty group's single
 * 13-slot array and the list constructor's handling of a wrong-length array. A third builds a
 * small map and uses Fits to find which lookups match chosen cells.
 */
using System.Collections.Generic;
using Xunit;

namespace SpriteTile.Tests
{
    /// <summary>
    /// Terrain groups and the edge cases matched against a map.
    /// </summary>
    public class TerrainTests
    {
        [Fact]
        public void TerrainGroup_ChangesAndContainsOnceASlotIsSet()
        {
            TerrainGroup group = new TerrainGroup();
            // Assert.Single checks that a new group holds exactly one array.
            Assert.Equal(13, Assert.Single(group.tileNumbers).Length);
            Assert.False(group.Changed());
            Assert.False(group.Contains(new TileInfo(1, 3)));
            group.tileNumbers[0][12] = new TileInfo(1, 3);
            Assert.True(group.Changed());
            Assert.True(group.Contains(new TileInfo(1, 3)));
        }

        [Fact]
        public void TerrainGroup_ListConstructorStopsAtAnArrayNotThirteenLong()
        {
            TileInfo[] full = new TileInfo[13];
            TerrainGroup group = new TerrainGroup(new List<TileInfo[]> { full, new TileInfo[12], full }, true);
            // The first array is kept by reference, and the third is dropped even though it is 13
            // long, because it comes after the 12-long one.
            Assert.Same(full, Assert.Single(group.tileNumbers));
            Assert.False(group.active);
        }

        [Fact]
        public void TerrainLookup_CasesFitTheCellsTheyName()
        {
            // A 4 by 4 map of tile (1,0), all but its top-right cell (3,3).
            MapData map = new MapData(new Int2(4, 4), true);
            // Index 15 is left unset, which the test treats as cell (3,3), since 3 * 4 + 3 = 15.
            for (int i = 0; i < 15; i++)
            {
                map.map[i] = 0;
                map.info[i] = 1;
            }
            TerrainGroup group = new TerrainGroup();
            group.tileNumbers[0][0] = new TileInfo(1, 0);
            TerrainLookup[] lookups = TerrainLookup.InitializeTerrainLookups();
            Assert.Equal(13, lookups.Length);
            // Off-map neighbours count as empty, so (0,3) is a top-left corner and (1,3) a top edge.
            Assert.Equal(new[] { 0 }, Fits(lookups, map, group, new Int2(0, 3)));
            // (3,2) has the empty (3,3) above it and off-map cells to its right.
            Assert.Equal(new[] { 1 }, Fits(lookups, map, group, new Int2(3, 2)));
            // Of (2,2)'s neighbours, only the diagonal (3,3) is empty.
            Assert.Equal(new[] { 6 }, Fits(lookups, map, group, new Int2(2, 2)));
            Assert.Equal(new[] { 8 }, Fits(lookups, map, group, new Int2(1, 3)));
            // All eight neighbours of (1,1) are filled.
            Assert.Equal(new[] { 12 }, Fits(lookups, map, group, new Int2(1, 1)));
        }

        static List<int> Fits(TerrainLookup[] lookups, MapData map, TerrainGroup group, Int2 cell)
        {
            List<int> fits = new List<int>();
            for (int i = 0; i < lookups.Length; i++)
            {
                // A lookup fits only when FillsContain is true and EmptiesContain is false.
                // Returning a list lets the asserts catch a cell matching several lookups or none.
                if (lookups[i].FillsContain(cell, map, group) && !lookups[i].EmptiesContain(cell, map, group))
                {
                    fits.Add(i);
                }
            }
            return fits;
        }
    }
}
