using UnityEngine;

namespace SpriteTile
{
    /// <summary>
    /// One layer of a level: its tile size, scroll position, preview size, depth, lock, border and
    /// map.
    /// </summary>
    public class LayerData
    {
        public Vector2 tileSize;
        public Vector2 scrollPos;
        public int previewSize;
        public float zPosition;
        public LayerLock layerLock;
        public int addBorder;
        public MapData mapData;
    }
}
