// A stand-in for the game engine, written from this project's calls; it is not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object in the scene: a Transform and the components added to it.
    /// </summary>
    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject()
        {
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Runs a MonoBehaviour's Awake before returning it, as the engine does.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour)
            {
                (component as MonoBehaviour).SendEngineMessage("Awake");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T && component != null)
                {
                    return (T)component;
                }
            }
            return null;
        }
    }
}
