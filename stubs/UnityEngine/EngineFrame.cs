// A stand-in for the game engine, written from this project's calls; it is not the engine.
namespace UnityEngine
{
    /// <summary>
    /// No engine API: the stand-in's own way to play the engine's frame loop.
    /// </summary>
    public static class EngineFrame
    {
        /// <summary>
        /// Plays one frame: sets Time.deltaTime and calls LateUpdate on every live MonoBehaviour.
        /// </summary>
        public static void Run(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (Object obj in Object.FindObjectsOfType(typeof(MonoBehaviour)))
            {
                if (obj != null)
                {
                    ((MonoBehaviour)obj).SendEngineMessage("LateUpdate");
                }
            }
        }
    }
}
