// A stand-in for the game engine, written from this project's calls; it is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; keeps the live ones so they can be found, and a destroyed one
    /// equals null.
    /// </summary>
    public class Object
    {
        static List<Object> liveObjects = new List<Object>();
        bool destroyed = false;

        public Object()
        {
            liveObjects.Add(this);
        }

        /// <summary>
        /// Destroys at once; a GameObject takes its components with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            liveObjects.Remove(obj);
            if (obj is GameObject)
            {
                foreach (Component component in ((GameObject)obj).components)
                {
                    Destroy(component);
                }
            }
        }

        /// <summary>
        /// The stand-in loads no scenes, so every object already outlives a load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return liveObjects.FindAll(type.IsInstanceOfType).ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.destroyed;
            bool bGone = (object)b == null || b.destroyed;
            if (aGone || bGone)
            {
                return aGone && bGone;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
