// Stand-in for Unity's GameObject: a named holder of components in the stand-in's one scene.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string name;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
        }

        /// <summary>
        /// Adds the component and sends it Awake at once, as Unity does.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            EngineLoop.Send(component, "Awake");
            return component;
        }
    }
}
