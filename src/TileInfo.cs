/*
 * A set and tile number pair compared by value: == checks both fields, != negates it, Equals
 * defers to ==, and GetHashCode mixes both fields, so TileInfo works as a key and in assertions.
 */
namespace SpriteTile
{
    /// <summary>
    /// A tile by its set and its number within that set.
    /// </summary>
    public struct TileInfo
    {
        public int set;
        public int tile;

        public TileInfo(int set, int tile)
        {
            this.set = set;
            this.tile = tile;
        }

        public static bool operator ==(TileInfo a, TileInfo b)
        {
            return a.set == b.set && a.tile == b.tile;
        }

        public static bool operator !=(TileInfo a, TileInfo b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is TileInfo && this == (TileInfo)other;
        }

        public override int GetHashCode()
        {
            // (1, 4) hashes to 1 ^ 262144 = 262145.
            return set ^ (tile << 16);
        }
    }
}
