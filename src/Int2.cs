/*
 * A whole-number x and y pair compared by value. Equals and GetHashCode look only at the two
 * fields, so two separately built Int2s find the same dictionary entry. The + operator adds an
 * offset, such as one of the eight direction fields, to a position.
 */
namespace SpriteTile
{
    /// <summary>
    /// A cell position or size in whole numbers; keys the property and light dictionaries.
    /// </summary>
    public struct Int2
    {
        public int x;
        public int y;

        public static Int2 right = new Int2(1, 0);
        public static Int2 left = new Int2(-1, 0);
        public static Int2 up = new Int2(0, 1);
        public static Int2 down = new Int2(0, -1);
        public static Int2 upRight = new Int2(1, 1);
        public static Int2 upLeft = new Int2(-1, 1);
        public static Int2 downRight = new Int2(1, -1);
        public static Int2 downLeft = new Int2(-1, -1);

        public Int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// For example (2, 1) + left gives the neighbour (1, 1).
        /// </summary>
        public static Int2 operator +(Int2 a, Int2 b)
        {
            return new Int2(a.x + b.x, a.y + b.y);
        }

        public override bool Equals(object other)
        {
            return other is Int2 && ((Int2)other).x == x && ((Int2)other).y == y;
        }

        public override int GetHashCode()
        {
            // (1, 0) hashes to 1 and (0, 1) hashes to 65536.
            return x ^ (y << 16);
        }
    }
}
