using UnityEngine;
using System.Collections.Generic;

namespace SpriteTile
{
    /// <summary>
    /// One layer's cells, stored at index x + y * width, with their properties, lights, ambient
    /// colour and radiosity setting.
    /// </summary>
    public class MapData
    {
        public Int2 mapSize;
        public short[] map;
        public ushort[] info;
        public short[] orderData;
        public byte[] triggerData;
        public Dictionary<Int2, PropertyInfo> propertyDictionary;
        public Dictionary<Int2, Light> lightRefs;
        public Color32 ambientColor;
        public bool useRadiosity;

        /// <summary>
        /// With initialize every cell starts empty (tile -1), the dictionaries empty, the ambient
        /// white and radiosity off; without it the caller fills all of that in.
        /// </summary>
        public MapData(Int2 mapSize, bool initialize)
        {
            this.mapSize = mapSize;
            int size = mapSize.x * mapSize.y;
            map = new short[size];
            info = new ushort[size];
            orderData = new short[size];
            triggerData = new byte[size];
            if (initialize)
            {
                for (int i = 0; i < size; i++)
                {
                    map[i] = -1;
                }
                propertyDictionary = new Dictionary<Int2, PropertyInfo>();
                lightRefs = new Dictionary<Int2, Light>();
                ambientColor = Color.white;
                useRadiosity = false;
            }
        }

        public TileInfo GetTile(Int2 p)
        {
            int tileIdx = p.x + p.y * mapSize.x;
            return new TileInfo(info[tileIdx], map[tileIdx]);
        }
    }
}
