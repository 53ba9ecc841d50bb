using UnityEngine;
using System.Collections.Generic;

namespace SpriteTile
{
    /// <summary>
    /// Holds the GameObjects that level properties name, keyed by guid.
    /// </summary>
    public class TileManager
    {
        public Dictionary<int, GameObject> gameObjects;

        public TileManager(Dictionary<int, GameObject> gameObjects)
        {
            this.gameObjects = gameObjects;
        }

        /// <summary>
        /// Null for a guid it does not hold.
        /// </summary>
        public GameObject GetGameObject(int guid)
        {
            GameObject go;
            gameObjects.TryGetValue(guid, out go);
            return go;
        }
    }
}
