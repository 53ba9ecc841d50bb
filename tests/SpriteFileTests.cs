/*
 * Round-trips level data through SpriteFile: the helpers write values with AddToData or build raw
 * cell bytes, and each test reads them back with the matching readers in the same order. Most
 * tests end by checking that fIdx lands on the end of the buffer or on a sentinel value written
 * afterwards, which shows each reader used exactly its own bytes. Version numbers passed to the
 * readers choose between layouts, with older versions lacking the tags that newer files carry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Xunit;

namespace SpriteTile.Tests
{
    /// <summary>
    /// Level data written by SpriteFile.AddToData and read back by its readers.
    /// </summary>
    public class SpriteFileTests
    {
        /// <summary>
        /// AddToData picks the layout from each item's runtime type. A type it does not handle adds
        /// nothing.
        /// </summary>
        static byte[] Write(params object[] items)
        {
            List<byte> bytes = new List<byte>();
            foreach (object item in items)
            {
                SpriteFile.AddToData(bytes, item);
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// A map of set 1 whose cells hold the given tile numbers.
        /// </summary>
        static MapData Map(int width, int height, params short[] tiles)
        {
            // Cells past the given tiles keep tile -1 and set 0. Listed tiles, including -1, get
            // set 1, which is why a -1 entry reads back as TileInfo(1, -1).
            MapData map = new MapData(new Int2(width, height), true);
            for (int i = 0; i < tiles.Length; i++)
            {
                map.map[i] = tiles[i];
                map.info[i] = 1;
            }
            return map;
        }

        /// <summary>
        /// One cell as a file before version 4 holds it: tile, set, order and trigger.
        /// </summary>
        static byte[] Cell(short tile, ushort set)
        {
            // BitConverter writes in machine byte order. That gives 2 bytes of tile and 2 of set,
            // then 3 zero bytes for a zero order short and a zero trigger byte, 7 bytes in all.
            List<byte> bytes = new List<byte>(BitConverter.GetBytes(tile));
            bytes.AddRange(BitConverter.GetBytes(set));
            bytes.AddRange(new byte[3]);
            return bytes.ToArray();
        }

        [Fact]
        public void AddToData_WritesEachKindInTheReadersLayout()
        {
            // The bookmark array is written as a count and then each bookmark's scrollPos x and y
            // as floats, its zoom and its defined flag. The list of ints is written as a count and
            // then its items.
            Bookmark bookmark = new Bookmark { scrollPos = new Vector2(1.5f, -2), zoom = 3, defined = true };
            // A double and a char are not listed, so they write nothing.
            byte[] bytes = Write("tag", 7, 2.5f, true, new Color32(1, 2, 3, 4), new Bookmark[] { bookmark }, new List<int> { 9, -9 }, 3.0, 'c');
            int fIdx = 0;
            // The string is written as its bytes with no length in front, so the reader is given
            // 3.
            Assert.Equal("tag", SpriteFile.GetUTF8String(bytes, ref fIdx, 3));
            Assert.Equal(7, SpriteFile.GetInt(bytes, ref fIdx));
            Assert.Equal(2.5f, SpriteFile.GetFloat(bytes, ref fIdx));
            Assert.True(SpriteFile.GetBool(bytes, ref fIdx));
            Assert.Equal(new Color32(1, 2, 3, 4), SpriteFile.GetColor32(bytes, ref fIdx));
            Assert.Equal(1, SpriteFile.GetInt(bytes, ref fIdx));
            Assert.Equal(1.5f, SpriteFile.GetFloat(bytes, ref fIdx));
            Assert.Equal(-2f, SpriteFile.GetFloat(bytes, ref fIdx));
            Assert.Equal(3, SpriteFile.GetInt(bytes, ref fIdx));
            Assert.True(SpriteFile.GetBool(bytes, ref fIdx));
            Assert.Equal(2, SpriteFile.GetInt(bytes, ref fIdx));
            Assert.Equal(9, SpriteFile.GetInt(bytes, ref fIdx));
            Assert.Equal(-9, SpriteFile.GetInt(bytes, ref fIdx));
            // Ending on the buffer length shows that the double and the char added no bytes.
            Assert.Equal(bytes.Length, fIdx);
        }

        [Fact]
        public void CopyIntToListAtIndex_FillsInTheOffsetThatGetTagReads()
        {
            List<byte> bytes = new List<byte>(Write("mapdata", 0, 42));
            // The int 0 sits at bytes 7 to 10, right after the 7 tag bytes. Writing 11 there makes
            // it point just past itself, to the 42.
            SpriteFile.CopyIntToListAtIndex(11, bytes, 7);
            int tIdx = 0;
            int fIdx = 0;
            Assert.Equal("mapdata", SpriteFile.GetTag(bytes.ToArray(), ref tIdx, ref fIdx));
            Assert.Equal(11, tIdx);
            Assert.Equal(42, SpriteFile.GetInt(bytes.ToArray(), ref fIdx));
        }

        [Fact]
        public void GetMapData_ReadsALayersMapWithPropertiesLightsAmbientAndRadiosity()
        {
            GameObject door = new GameObject();
            MapData map = Map(2, 1, 5, -1);
            map.orderData[0] = 3;
            map.triggerData[1] = 2;
            map.propertyDictionary[new Int2(0, 0)] = new PropertyInfo { f = 1.5f, s = "door", guid = 7 };
            // Guid 8 is not in the tile manager, and the string is empty, which reads back as
            // null.
            map.propertyDictionary[new Int2(1, 0)] = new PropertyInfo { s = "", guid = 8 };
            map.lightRefs[new Int2(1, 0)] = new Light(2, 0.5f);
            map.ambientColor = new Color32(10, 20, 30, 255);
            map.useRadiosity = true;
            // The layer header is written before its map. scrollPos is stored as ints, and the
            // expected values show truncation toward zero: 3.7 gives 3 and -1.2 gives -1, not -2.
            LayerData layer = new LayerData { tileSize = new Vector2(1, 2), scrollPos = new Vector2(3.7f, -1.2f), previewSize = 4, zPosition = 0.5f, layerLock = (LayerLock)1, addBorder = 2, mapData = map };
            byte[] bytes = Write(layer);

            int fIdx = 0;
            Assert.Equal(1f, SpriteFile.GetFloat(bytes, ref fIdx));
            Assert.Equal(2f, SpriteFile.GetFloat(bytes, ref fIdx));
            Assert.Equal(3, SpriteFile.GetInt(bytes, ref fIdx));
            Assert.Equal(-1, SpriteFile.GetInt(bytes, ref fIdx));
            Assert.Equal(4, SpriteFile.GetInt(bytes, ref fIdx));
            Assert.Equal(0.5f, SpriteFile.GetFloat(bytes, ref fIdx));
            Assert.Equal(1, SpriteFile.GetInt(bytes, ref fIdx));
            Assert.Equal(2, SpriteFile.GetInt(bytes, ref fIdx));
            MapData read = SpriteFile.GetMapData(bytes, ref fIdx, SpriteFile.LEVELVERSION, new TileManager(new Dictionary<int, GameObject> { { 7, door } }));
            // Assert.Same compares references, not Object's ==, so the check on door still passes
            // after it is destroyed.
            UnityEngine.Object.Destroy(door);

            Assert.Equal(bytes.Length, fIdx);
            Assert.Equal(new TileInfo(1, 5), read.GetTile(new Int2(0, 0)));
            Assert.Equal(new TileInfo(1, -1), read.GetTile(new Int2(1, 0)));
            Assert.Equal(3, read.orderData[0]);
            Assert.Equal(2, read.triggerData[1]);
            PropertyInfo named = read.propertyDictionary[new Int2(0, 0)];
            Assert.Equal(1.5f, named.f);
            Assert.Equal("door", named.s);
            Assert.Same(door, named.go);
            // The guid the tile manager does not hold gives no GameObject, and the empty string
            // comes back null.
            Assert.Null(read.propertyDictionary[new Int2(1, 0)].go);
            Assert.Null(read.propertyDictionary[new Int2(1, 0)].s);
            Assert.Equal(2, read.lightRefs[new Int2(1, 0)].number);
            Assert.Equal(0.5f, read.lightRefs[new Int2(1, 0)].intensity);
            Assert.Equal(new Color32(10, 20, 30, 255), read.ambientColor);
            Assert.True(read.useRadiosity);
        }

        [Fact]
        public void GetMapData_BeforeVersion4HasNoHeaders()
        {
            // Version 3 reads a 1 by 1 size and a bare cell with no tags. Ambient, radiosity,
            // properties and lights keep their defaults, so a null tile manager is never used.
            List<byte> bytes = new List<byte>(Write(1, 1));
            bytes.AddRange(Cell(6, 2));
            int fIdx = 0;
            MapData read = SpriteFile.GetMapData(bytes.ToArray(), ref fIdx, 3, null);
            Assert.Equal(bytes.Count, fIdx);
            Assert.Equal(new TileInfo(2, 6), read.GetTile(new Int2(0, 0)));
            Assert.Equal(new Color32(255, 255, 255, 255), read.ambientColor);
            Assert.False(read.useRadiosity);
            Assert.Empty(read.propertyDictionary);
            Assert.Empty(read.lightRefs);
        }

        [Fact]
        public void LoadGroupSets_KeepsEachGroupsMap()
        {
            SpriteGroupData groups = new SpriteGroupData();
            groups.spriteGroups.Add(new SpriteGroup { tileNumbers = new List<TileInfo> { new TileInfo(1, 4), new TileInfo(1, 5) }, mapData = Map(2, 1, 4, 5), tileSize = new Vector2(1, 1) });
            // The 99 after the group data shows that fIdx is left right after the set.
            byte[] bytes = Write(1, "grpdata", groups, 99);
            int fIdx = 0;
            List<List<MapData>> sets = SpriteFile.LoadGroupSets(bytes, ref fIdx, SpriteFile.LEVELVERSION, null);
            Assert.Equal(new TileInfo(1, 5), Assert.Single(Assert.Single(sets)).GetTile(new Int2(1, 0)));
            Assert.Equal(99, SpriteFile.GetInt(bytes, ref fIdx));
        }

        [Fact]
        public void LoadGroupSets_BeforeVersion3SkipsTheOldGrid()
        {
            // One set of one group of one tile, its 1 by 1 map, then the old 2 by 2 int grid.
            List<byte> bytes = new List<byte>(Write(1, "grpdata", 1, 1, 0, 1, 1));
            bytes.AddRange(Cell(3, 1));
            // The 2 by 2 grid is four ints, and 99 follows it. Reading 99 next shows the grid was
            // skipped whole.
            bytes.AddRange(Write(2, 2, 0, 0, 0, 0, 99));
            int fIdx = 0;
            List<List<MapData>> sets = SpriteFile.LoadGroupSets(bytes.ToArray(), ref fIdx, 2, null);
            Assert.Equal(new TileInfo(1, 3), sets[0][0].GetTile(new Int2(0, 0)));
            Assert.Equal(99, SpriteFile.GetInt(bytes.ToArray(), ref fIdx));
        }

        [Fact]
        public void Loaders_GiveNullOnAWrongTag()
        {
            int fIdx = 0;
            // Each loader checks its own tag and returns null when handed another loader's tag.
            Assert.Null(SpriteFile.LoadGroupSets(Write(1, "rnddata"), ref fIdx, SpriteFile.LEVELVERSION, null));
            fIdx = 0;
            Assert.Null(SpriteFile.LoadRandomGroups(Write(1, "terdata"), ref fIdx));
            fIdx = 0;
            Assert.Null(SpriteFile.LoadTerrainGroups(Write(1, "grpdata"), ref fIdx));
        }

        [Fact]
        public void LoadRandomGroups_GivesTheTileListsBack()
        {
            List<List<TileInfo>> lists = new List<List<TileInfo>> { new List<TileInfo> { new TileInfo(1, 2), new TileInfo(3, 4) }, new List<TileInfo> { new TileInfo(5, 6) } };
            int fIdx = 0;
            List<RandomGroupData> read = SpriteFile.LoadRandomGroups(Write(1, "rnddata", new RandomGroupData(lists)), ref fIdx);
            // Equal on nested lists compares element by element through TileInfo's Equals.
            Assert.Equal(lists, Assert.Single(read).randomGroups);
        }

        [Fact]
        public void LoadTerrainGroups_GivesActiveFlagsAndTilesBack()
        {
            TileInfo[] tiles = new TileInfo[13];
            for (int i = 0; i < 13; i++)
            {
                tiles[i] = new TileInfo(1, i);
            }
            // The second group is default-built. It reads back inactive, with defaultTile in the
            // last of its 13 entries.
            TerrainGroupData data = new TerrainGroupData(new List<TerrainGroup> { new TerrainGroup(new List<TileInfo[]> { tiles }, true), new TerrainGroup() });
            int fIdx = 0;
            List<TerrainGroup> read = Assert.Single(SpriteFile.LoadTerrainGroups(Write(1, "terdata", data), ref fIdx)).terrainGroups;
            Assert.True(read[0].active);
            Assert.False(read[1].active);
            Assert.Equal(tiles, Assert.Single(read[0].tileNumbers));
            Assert.Equal(TerrainGroup.defaultTile, read[1].tileNumbers[0][12]);
        }

        [Fact]
        public void GetLightInfoList_GivesEachFieldBack()
        {
            // Style and shadow type are enum values cast from ints, with no named members.
            byte[] bytes = Write(new List<LightInfo> { new LightInfo((LightStyle)1, new Int2(3, 4), new Color32(5, 6, 7, 8), 0.9f, 0.1f, (ShadowType)2) });
            int fIdx = 0;
            LightInfo read = Assert.Single(SpriteFile.GetLightInfoList(bytes, ref fIdx));
            Assert.Equal((LightStyle)1, read.style);
            Assert.Equal(new Int2(3, 4), read.size);
            Assert.Equal(new Color32(5, 6, 7, 8), read.color);
            Assert.Equal(0.9f, read.innerIntensity);
            Assert.Equal(0.1f, read.outerIntensity);
            Assert.Equal((ShadowType)2, read.shadowType);
        }

        [Fact]
        public void MatchTag_FindsTheValueInAnyCase()
        {
            string value = null;
            // The attribute name is matched in any case, spaces may surround the =, and the value
            // comes from between the quotes.
            Assert.True(SpriteFile.MatchTag("<layer NAME = \"Ground\">", "name", ref value));
            Assert.Equal("Ground", value);
            Assert.False(SpriteFile.MatchTag("<layer>", "name", ref value));
            // When nothing matches, the result is false and the ref value is set to the empty
            // string.
            Assert.Equal("", value);
        }
    }
}
