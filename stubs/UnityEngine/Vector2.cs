// A stand-in for the game engine, written from this project's calls; it is not the engine.
namespace UnityEngine
{
    /// <summary>
    /// A 2D vector of floats.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
