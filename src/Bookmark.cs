using UnityEngine;

namespace SpriteTile
{
    /// <summary>
    /// A saved view: scroll position and zoom, and whether it has been set.
    /// </summary>
    public struct Bookmark
    {
        public Vector2 scrollPos;
        public int zoom;
        public bool defined;
    }
}
