// A stand-in for the game engine, written from this project's calls; it is not the engine.
namespace UnityEngine
{
    /// <summary>
    /// The window's size in pixels; settable here so a resize can be played.
    /// </summary>
    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }
}
