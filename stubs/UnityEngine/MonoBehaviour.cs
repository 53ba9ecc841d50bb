// A stand-in for the game engine, written from this project's calls; it is not the engine.
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A script component; the engine calls its Awake and LateUpdate by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal void SendEngineMessage(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }
    }
}
