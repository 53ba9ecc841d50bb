// A stand-in for the game engine, written from this project's calls; it is not the engine.
namespace UnityEngine
{
    /// <summary>
    /// The length of the current frame in seconds, set by EngineFrame.Run.
    /// </summary>
    public static class Time
    {
        public static float deltaTime;
    }
}
