/*
 * Serializes level data into a growing byte list and parses it back from a byte array through a
 * shared cursor. AddToData picks a layout from the exact runtime type of its argument and builds
 * it from small Add helpers. Each public Get reader consumes its value at fIdx and advances that
 * cursor by the value's size, so reads must follow the same order and types the writer used. The
 * group loaders expect each set to begin with a 7-byte UTF-8 marker and return null on a mismatch.
 * Both sides use BitConverter, so multi-byte values are in the host's byte order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace SpriteTile
{
    public class SpriteFile
    {
        /// <summary>
        /// Current format version. The readers take a fileVersion argument and switch to older
        /// layouts below 3 (group tail) or below 4 (map header).
        /// </summary>
        public static int LEVELVERSION = 4;

        /// <summary>
        /// Appends data in the layout for its exact type, matched with GetType() ==, so a subclass
        /// or an unlisted type appends nothing, and a null data throws on GetType(). Counts are
        /// written before their items so the loaders know how many to read.
        /// </summary>
        public static void AddToData(List<byte> bytes, System.Object data)
        {
            if (data.GetType() == typeof(string))
            {
                // Strings go in as raw UTF-8 with no length prefix, so a reader must already know
                // the byte count, as GetUTF8String does through its length argument.
                bytes.AddRange(Encoding.UTF8.GetBytes(Convert.ToString(data)));
            }
            else if (data.GetType() == typeof(int))
            {
                AddInt(bytes, Convert.ToInt32(data));
            }
            else if (data.GetType() == typeof(float))
            {
                AddFloat(bytes, Convert.ToSingle(data));
            }
            else if (data.GetType() == typeof(bool))
            {
                AddBool(bytes, Convert.ToBoolean(data));
            }
            else if (data.GetType() == typeof(Color32))
            {
                AddColor32(bytes, (Color32)data);
            }
            else if (data.GetType() == typeof(LayerData))
            {
                LayerData ld = data as LayerData;

                AddFloat(bytes, ld.tileSize.x);
                AddFloat(bytes, ld.tileSize.y);

                // Scroll position is truncated to whole ints, so 12.7 is stored as 12.
                AddInt(bytes, (int)ld.scrollPos.x);
                AddInt(bytes, (int)ld.scrollPos.y);

                AddInt(bytes, ld.previewSize);

                AddFloat(bytes, ld.zPosition);

                // layerLock takes a full 4-byte int slot, not a single byte like AddBool.
                AddInt(bytes, Convert.ToInt32(ld.layerLock));

                AddInt(bytes, ld.addBorder);

                // The map block comes last, after the 32 fixed-size bytes of layer fields, so its
                // variable length never shifts their positions.
                AddMapData(bytes, ld.mapData);
            }

            else if (data.GetType() == typeof(SpriteGroupData))
            {
                List<SpriteGroup> spriteGroups = (data as SpriteGroupData).spriteGroups;
                // Layout per group: tile count, a (set, tile) short pair per tile, the map block,
                // then tileSize as two floats. LoadGroupSets steps over the pairs and the floats
                // and keeps only the map.
                AddInt(bytes, spriteGroups.Count);

                for (int i = 0; i < spriteGroups.Count; i++)
                {
                    List<TileInfo> spriteGroupTiles = spriteGroups[i].tileNumbers;
                    AddInt(bytes, spriteGroupTiles.Count);
                    for (int t = 0; t < spriteGroupTiles.Count; t++)
                    {
                        // The short cast keeps only 16 bits, so set and tile must lie in the short
                        // range to read back unchanged.
                        AddShort(bytes, (short)spriteGroupTiles[t].set);
                        AddShort(bytes, (short)spriteGroupTiles[t].tile);
                    }
                    AddMapData(bytes, spriteGroups[i].mapData);
                    AddFloat(bytes, spriteGroups[i].tileSize.x);
                    AddFloat(bytes, spriteGroups[i].tileSize.y);
                }
            }
            else if (data.GetType() == typeof(RandomGroupData))
            {
                List<List<TileInfo>> randomGroups = (data as RandomGroupData).randomGroups;
                // Same count-then-pairs shape as the sprite groups but with no map or size.
                // LoadRandomGroups reads it back after an rnddata marker.
                AddInt(bytes, randomGroups.Count);

                for (int i = 0; i < randomGroups.Count; i++)
                {
                    List<TileInfo> spriteGroupTiles = randomGroups[i];
                    AddInt(bytes, spriteGroupTiles.Count);
                    for (int t = 0; t < spriteGroupTiles.Count; t++)
                    {
                        AddShort(bytes, (short)spriteGroupTiles[t].set);
                        AddShort(bytes, (short)spriteGroupTiles[t].tile);
                    }
                }
            }
            else if (data.GetType() == typeof(TerrainGroupData))
            {
                List<TerrainGroup> terrainGroups = (data as TerrainGroupData).terrainGroups;
                AddInt(bytes, terrainGroups.Count);

                for (int i = 0; i < terrainGroups.Count; i++)
                {
                    // Per terrain group: one active byte, the array count, then each array's
                    // length followed by its (set, tile) pairs.
                    AddBool(bytes, terrainGroups[i].active);

                    int numTileGroups = terrainGroups[i].tileNumbers.Count;
                    AddInt(bytes, numTileGroups);
                    for (int n = 0; n < numTileGroups; n++)
                    {
                        TileInfo[] tiles = terrainGroups[i].tileNumbers[n];
                        AddInt(bytes, tiles.Length);
                        for (int t = 0; t < tiles.Length; t++)
                        {
                            AddShort(bytes, (short)tiles[t].set);
                            AddShort(bytes, (short)tiles[t].tile);
                        }
                    }
                }
            }
            else if (data.GetType() == typeof(Bookmark[]))
            {
                Bookmark[] bookmarks = data as Bookmark[];
                // Each bookmark takes 13 bytes: two floats, an int zoom and a one-byte flag.
                AddInt(bytes, bookmarks.Length);
                for (int b = 0; b < bookmarks.Length; b++)
                {
                    AddFloat(bytes, bookmarks[b].scrollPos.x);
                    AddFloat(bytes, bookmarks[b].scrollPos.y);
                    AddInt(bytes, bookmarks[b].zoom);
                    AddBool(bytes, bookmarks[b].defined);
                }
            }
            else if (data.GetType() == typeof(List<int>))
            {
                List<int> intarray = data as List<int>;
                AddInt(bytes, intarray.Count);
                for (int ia = 0; ia < intarray.Count; ia++)
                {
                    AddInt(bytes, intarray[ia]);
                }
            }
            else if (data.GetType() == typeof(List<LightInfo>))
            {
                List<LightInfo> liArray = data as List<LightInfo>;

                AddInt(bytes, liArray.Count);
                for (int ia = 0; ia < liArray.Count; ia++)
                {
                    // Each light takes 22 bytes: style byte, two size ints, four colour bytes, two
                    // intensity floats and a shadow byte, in the order GetLightInfoList reads
                    // them.
                    AddByte(bytes, (byte)liArray[ia].style);
                    AddInt(bytes, liArray[ia].size.x);
                    AddInt(bytes, liArray[ia].size.y);
                    AddColor32(bytes, liArray[ia].color);
                    AddFloat(bytes, liArray[ia].innerIntensity);
                    AddFloat(bytes, liArray[ia].outerIntensity);
                    AddByte(bytes, (byte)liArray[ia].shadowType);
                }
            }
        }

        /// <summary>
        /// Reads a count of group sets, each starting with the 7-byte grpdata marker, and returns
        /// only the map of every group; tile pairs and sizes are stepped over. A wrong marker
        /// returns null and discards any sets already read.
        /// </summary>
        public static List<List<MapData>> LoadGroupSets(byte[] bytes, ref int fIdx, int fileVersion, TileManager tileManager)
        {
            int numSets = GetInt(bytes, ref fIdx);
            List<List<MapData>> groupSets = new List<List<MapData>>(numSets);
            for (int i = 0; i < numSets; i++)
            {
                if (GetUTF8String(bytes, ref fIdx, 7) != "grpdata")
                {
                    return null;
                }
                int numGroups = GetInt(bytes, ref fIdx);
                List<MapData> groups = new List<MapData>(numGroups);
                for (int g = 0; g < numGroups; g++)
                {
                    int numTiles = GetInt(bytes, ref fIdx);
                    // Each tile is a short pair of 4 bytes, so 5 tiles skip 20 bytes.
                    fIdx += numTiles * 4; // skip tiles
                    groups.Add(GetMapData(bytes, ref fIdx, fileVersion, tileManager));

                    // Below version 3 the group ends with a width, a height and width*height ints
                    // instead of two floats. A 10x8 grid reads 8 bytes of size, then skips 320.
                    if (fileVersion < 3)
                    {
                        int mapWidth = GetInt(bytes, ref fIdx);
                        int mapHeight = GetInt(bytes, ref fIdx);
                        fIdx += mapWidth * mapHeight * 4; // int size is 4
                    }
                    else
                    {
                        fIdx += 8; // 2 floats * 4 bytes per float
                    }
                }
                groupSets.Add(groups);
            }

            return groupSets;
        }

        /// <summary>
        /// Reads a count of random groups. Each comes after an rnddata marker and is laid out as
        /// AddToData writes a RandomGroupData; a wrong marker returns null.
        /// </summary>
        public static List<RandomGroupData> LoadRandomGroups(byte[] bytes, ref int fIdx)
        {
            int numGroups = GetInt(bytes, ref fIdx);

            List<RandomGroupData> randomGroups = new List<RandomGroupData>(numGroups);
            for (int Idx = 0; Idx < numGroups; Idx++)
            {
                if (GetUTF8String(bytes, ref fIdx, 7) != "rnddata")
                {
                    return null;
                }
                int numTiles = GetInt(bytes, ref fIdx);
                List<List<TileInfo>> tileNumbers = new List<List<TileInfo>>(numTiles);
                for (int tIdx = 0; tIdx < numTiles; tIdx++)
                {
                    int numTileInfo = GetInt(bytes, ref fIdx);
                    List<TileInfo> tileInfo = new List<TileInfo>(numTileInfo);
                    for (int i = 0; i < numTileInfo; i++)
                    {
                        // C# evaluates arguments left to right, so the first short read is set and
                        // the second is tile, matching the write order.
                        tileInfo.Add(new TileInfo(GetShort(bytes, ref fIdx), GetShort(bytes, ref fIdx)));
                    }
                    tileNumbers.Add(tileInfo);
                }
                randomGroups.Add(new RandomGroupData(tileNumbers));
            }

            return randomGroups;
        }

        /// <summary>
        /// Reads terrain sets the same way under the terdata marker and rebuilds each TerrainGroup
        /// with its active flag. Every array's bytes are consumed even if the TerrainGroup
        /// constructor rejects its length, so the cursor stays aligned.
        /// </summary>
        public static List<TerrainGroupData> LoadTerrainGroups(byte[] bytes, ref int fIdx)
        {
            int numTerrainSets = GetInt(bytes, ref fIdx);
            List<TerrainGroupData> terrainGroupSets = new List<TerrainGroupData>(numTerrainSets);
            for (int s = 0; s < numTerrainSets; s++)
            {
                if (GetUTF8String(bytes, ref fIdx, 7) != "terdata")
                {
                    return null;
                }
                int numTerrainGroups = GetInt(bytes, ref fIdx);
                List<TerrainGroup> terrainGroups = new List<TerrainGroup>(numTerrainGroups);
                for (int g = 0; g < numTerrainGroups; g++)
                {
                    bool groupActive = GetBool(bytes, ref fIdx);
                    int numTileGroups = GetInt(bytes, ref fIdx);
                    List<TileInfo[]> tileGroups = new List<TileInfo[]>(numTileGroups);
                    for (int tg = 0; tg < numTileGroups; tg++)
                    {
                        int numTiles = GetInt(bytes, ref fIdx);
                        TileInfo[] tileInfo = new TileInfo[numTiles];
                        for (int i = 0; i < numTiles; i++)
                        {
                            tileInfo[i] = new TileInfo(GetShort(bytes, ref fIdx), GetShort(bytes, ref fIdx));
                        }
                        tileGroups.Add(tileInfo);
                    }
                    terrainGroups.Add(new TerrainGroup(tileGroups, groupActive));
                }
                terrainGroupSets.Add(new TerrainGroupData(terrainGroups));
            }

            return terrainGroupSets;
        }

        /// <summary>
        /// Writes a 21-byte header (width, height, property count, light count, ambient RGBA,
        /// radiosity byte), then 7 bytes per cell in row-major order, then the properties and
        /// lights. A 3x2 map gives 21 + 42 bytes before the dictionaries.
        /// </summary>
        private static void AddMapData(List<byte> bytes, MapData mData)
        {
            AddInt(bytes, mData.mapSize.x);

            AddInt(bytes, mData.mapSize.y);

            AddInt(bytes, mData.propertyDictionary.Count);

            AddInt(bytes, mData.lightRefs.Count);

            AddColor32(bytes, mData.ambientColor);

            AddBool(bytes, mData.useRadiosity);

            int mapWidth = mData.mapSize.x;
            for (int y = 0; y < mData.mapSize.y; y++)
            {
                for (int x = 0; x < mapWidth; x++)
                {
                    // Row-major index: cell (2,1) on a 3-wide map is 2 + 1*3 = 5. GetMapData walks
                    // the cells in the same order.
                    int tileIdx = x + y * mapWidth;

                    AddShort(bytes, mData.map[tileIdx]);
                    AddUshort(bytes, mData.info[tileIdx]);
                    AddShort(bytes, mData.orderData[tileIdx]);
                    AddByte(bytes, mData.triggerData[tileIdx]);
                }
            }

            // Each property stores its own cell key, so the dictionary's enumeration order does
            // not matter when it is read back.
            foreach (KeyValuePair<Int2, PropertyInfo> p in mData.propertyDictionary)
            {
                AddInt(bytes, p.Key.x);
                AddInt(bytes, p.Key.y);
                AddFloat(bytes, p.Value.f);
                // A property string can be any length, so it is written with its own length
                // prefix, unlike the fixed 7-byte markers.
                AddString(bytes, p.Value.s);
                AddInt(bytes, p.Value.guid);
            }

            foreach (KeyValuePair<Int2, Light> p in mData.lightRefs)
            {
                AddInt(bytes, p.Key.x);
                AddInt(bytes, p.Key.y);
                AddInt(bytes, p.Value.number);
                // 16 bytes per light: the cell key, the light number and the intensity.
                AddFloat(bytes, p.Value.intensity);
            }
        }

        private static void AddByte(List<byte> bytes, byte b)
        {
            bytes.Add(b);
        }

        private static void AddInt(List<byte> bytes, int i)
        {
            bytes.AddRange(BitConverter.GetBytes(i));
        }

        private static void AddFloat(List<byte> bytes, float f)
        {
            bytes.AddRange(BitConverter.GetBytes(f));
        }

        private static void AddShort(List<byte> bytes, short s)
        {
            bytes.AddRange(BitConverter.GetBytes(s));
        }

        private static void AddUshort(List<byte> bytes, ushort u)
        {
            bytes.AddRange(BitConverter.GetBytes(u));
        }

        private static void AddBool(List<byte> bytes, bool b)
        {
            // Writes 1 for true and 0 for false.
            bytes.Add(Convert.ToByte(b));
        }

        private static void AddColor32(List<byte> bytes, Color32 c)
        {
            bytes.Add(c.r);
            bytes.Add(c.g);
            bytes.Add(c.b);
            bytes.Add(c.a);
        }

        /// <summary>
        /// Stores a byte-length prefix followed by the UTF-16 bytes, so "ab" becomes length 4 plus
        /// 4 bytes. Null and empty both store length 0, and GetString turns 0 into null, so an
        /// empty string reads back as null.
        /// </summary>
        private static void AddString(List<byte> bytes, string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                AddInt(bytes, 0);
                return;
            }

            byte[] pBytes = Encoding.Unicode.GetBytes(s);
            AddInt(bytes, pBytes.Length);
            bytes.AddRange(pBytes);
        }

        /// <summary>
        /// Overwrites the four bytes starting at index in place without changing the list length.
        /// Positions index through index+3 must already exist, or the indexer throws.
        /// </summary>
        public static void CopyIntToListAtIndex(int value, List<byte> bytes, int index)
        {
            byte[] intBytes = BitConverter.GetBytes(value);
            for (int i = 0; i < 4; i++)
            {
                bytes[index++] = intBytes[i];
            }
        }

        /// <summary>
        /// Reads the block AddMapData writes. Below version 4 there is no header after the size, so
        /// the map gets no properties or lights, a white ambient and no radiosity. The cell arrays
        /// of the new MapData must hold width*height entries.
        /// </summary>
        public static MapData GetMapData(byte[] bytes, ref int fIdx, int fileVersion, TileManager tileManager)
        {
            Int2 mapSize = new Int2(GetInt(bytes, ref fIdx), GetInt(bytes, ref fIdx));
            int numProperties = 0;
            int numLights = 0;
            Color32 ambient = UnityEngine.Color.white;
            bool useRadiosity = false;
            if (fileVersion >= 4)
            {
                numProperties = GetInt(bytes, ref fIdx);
                numLights = GetInt(bytes, ref fIdx);
                ambient = GetColor32(bytes, ref fIdx);
                useRadiosity = GetBool(bytes, ref fIdx);
            }

            MapData mData = new MapData(mapSize, false);

            int mapWidth = mapSize.x;
            for (int y = 0; y < mapSize.y; y++)
            {
                for (int x = 0; x < mapWidth; x++)
                {
                    int tileIdx = x + y * mapWidth;

                    mData.map[tileIdx] = GetShort(bytes, ref fIdx);
                    mData.info[tileIdx] = GetUshort(bytes, ref fIdx);
                    mData.orderData[tileIdx] = GetShort(bytes, ref fIdx);
                    mData.triggerData[tileIdx] = GetByte(bytes, ref fIdx);
                }
            }

            mData.propertyDictionary = new Dictionary<Int2, PropertyInfo>();
            for (int n = 0; n < numProperties; n++)
            {
                Int2 key = new Int2(GetInt(bytes, ref fIdx), GetInt(bytes, ref fIdx));
                PropertyInfo property = new PropertyInfo();
                property.f = GetFloat(bytes, ref fIdx);
                property.s = GetString(bytes, ref fIdx);
                property.guid = GetInt(bytes, ref fIdx);
                // Each property is linked to a GameObject by guid through tileManager, which
                // therefore must be non-null whenever the block has properties.
                property.go = tileManager.GetGameObject(property.guid);
                // A repeated key overwrites the earlier entry instead of throwing.
                mData.propertyDictionary[key] = property;
            }

            mData.lightRefs = new Dictionary<Int2, Light>();
            for (int l = 0; l < numLights; l++)
            {
                Int2 key = new Int2(GetInt(bytes, ref fIdx), GetInt(bytes, ref fIdx));
                mData.lightRefs[key] = new Light(GetInt(bytes, ref fIdx), GetFloat(bytes, ref fIdx));
            }

            // Assigned after the loops, so the header values, or the defaults used below version
            // 4, end up on the map.
            mData.ambientColor = ambient;
            mData.useRadiosity = useRadiosity;

            return mData;
        }

        /// <summary>
        /// Reads the list written for List&lt;LightInfo&gt;. Arguments evaluate left to right, so
        /// the reads follow the write order.
        /// </summary>
        public static List<LightInfo> GetLightInfoList(byte[] bytes, ref int fIdx)
        {
            int liCount = GetInt(bytes, ref fIdx);
            List<LightInfo> linfo = new List<LightInfo>(liCount);
            for (int i = 0; i < liCount; i++)
            {
                linfo.Add(new LightInfo((LightStyle)GetByte(bytes, ref fIdx), new Int2(GetInt(bytes, ref fIdx), GetInt(bytes, ref fIdx)), GetColor32(bytes, ref fIdx),
                    GetFloat(bytes, ref fIdx), GetFloat(bytes, ref fIdx), (ShadowType)GetByte(bytes, ref fIdx)));
            }
            return linfo;

        }

        /// <summary>
        /// Reads a 7-byte tag and the int after it from the tIdx cursor, advancing tIdx by 11. fIdx
        /// is overwritten with that int, not advanced.
        /// </summary>
        public static string GetTag(byte[] bytes, ref int tIdx, ref int fIdx)
        {
            string tag = GetUTF8String(bytes, ref tIdx, 7);
            fIdx = GetInt(bytes, ref tIdx);
            return tag;
        }

        public static byte GetByte(byte[] bytes, ref int fIdx)
        {
            return bytes[fIdx++];
        }

        public static int GetInt(byte[] bytes, ref int fIdx)
        {
            // BitConverter throws if fewer than four bytes remain at fIdx, and fIdx is left
            // unchanged.
            int i = BitConverter.ToInt32(bytes, fIdx);
            fIdx += 4;
            return i;
        }

        public static float GetFloat(byte[] bytes, ref int fIdx)
        {
            float f = BitConverter.ToSingle(bytes, fIdx);
            fIdx += 4;
            return f;
        }

        public static short GetShort(byte[] bytes, ref int fIdx)
        {
            short s = BitConverter.ToInt16(bytes, fIdx);
            fIdx += 2;
            return s;
        }

        public static ushort GetUshort(byte[] bytes, ref int fIdx)
        {
            ushort u = BitConverter.ToUInt16(bytes, fIdx);
            fIdx += 2;
            return u;
        }

        public static bool GetBool(byte[] bytes, ref int fIdx)
        {
            // Any nonzero byte reads as true.
            return Convert.ToBoolean(bytes[fIdx++]);
        }

        public static Color32 GetColor32(byte[] bytes, ref int fIdx)
        {
            // Arguments evaluate left to right, giving r, g, b, a in the same order AddColor32
            // wrote them.
            return new Color32(bytes[fIdx++], bytes[fIdx++], bytes[fIdx++], bytes[fIdx++]);
        }

        public static string GetUTF8String(byte[] bytes, ref int fIdx, int length)
        {
            string s = Encoding.UTF8.GetString(bytes, fIdx, length);
            fIdx += length;
            return s;
        }

        /// <summary>
        /// Reads a byte-length prefix and then that many UTF-16 bytes. A length of 0 returns null
        /// without reading further.
        /// </summary>
        public static string GetString(byte[] bytes, ref int fIdx)
        {
            int length = GetInt(bytes, ref fIdx);
            if (length == 0)
                return null;
            string s = Encoding.Unicode.GetString(bytes, fIdx, length);
            fIdx += length;

            return s;
        }

        /// <summary>
        /// Finds tag = "value" anywhere in line, ignoring case, and takes the first quoted value
        /// lazily. For line Name = "Lvl" x="y" and tag "name", matchString is "Lvl". With no match,
        /// matchString becomes an empty string. tag is inserted into the pattern as-is, so any
        /// regex characters in it keep their meaning.
        /// </summary>
        public static bool MatchTag(string line, string tag, ref string matchString)
        {
            Match m = Regex.Match(line, tag + @"\s*=\s*""(.*?)""", RegexOptions.IgnoreCase);
            matchString = m.Groups[1].ToString();
            return m.Success;
        }
    }
}
