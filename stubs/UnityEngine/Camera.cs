// A stand-in for the game engine, written from this project's calls; it is not the engine.
namespace UnityEngine
{
    /// <summary>
    /// A camera's projection settings.
    /// </summary>
    public class Camera : Component
    {
        public bool orthographic;
        public float orthographicSize;
    }
}
