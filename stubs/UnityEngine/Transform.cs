// A stand-in for the game engine, written from this project's calls; it is not the engine.
namespace UnityEngine
{
    /// <summary>
    /// Position and rotation of a GameObject.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localEulerAngles;
    }
}
