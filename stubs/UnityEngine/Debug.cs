// A stand-in for the game engine, written from this project's calls; it is not the engine.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The engine's log, written to standard error.
    /// </summary>
    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
