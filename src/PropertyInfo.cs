using UnityEngine;

namespace SpriteTile
{
    /// <summary>
    /// A cell's property: a number, a string and the GameObject named by its guid.
    /// </summary>
    public class PropertyInfo
    {
        public float f;
        public string s;
        public int guid;
        public GameObject go;
    }
}
