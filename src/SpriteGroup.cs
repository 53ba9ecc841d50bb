using UnityEngine;
using System.Collections.Generic;

namespace SpriteTile
{
    /// <summary>
    /// Tiles placed together as one group, with the map they make and their tile size.
    /// </summary>
    public class SpriteGroup
    {
        public List<TileInfo> tileNumbers;
        public MapData mapData;
        public Vector2 tileSize;
    }
}
