// A stand-in for the game engine, written from this project's calls; it is not the engine.
namespace UnityEngine
{
    /// <summary>
    /// A colour of bytes.
    /// </summary>
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
