// Stand-in for UnityEngine (the engine is not to be had here): objects that test false when null or
// destroyed, components on game objects, and the Awake and OnDestroy messages that Unity sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        bool destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object value) => value is not null && !value.destroyed;

        /// <summary>Destroys the object, a game object with its components, and sends each one OnDestroy.</summary>
        public static void Destroy(Object target) {
            if (!target) return;
            if (target is GameObject gameObject)
                foreach (Component component in gameObject.components.ToArray()) Destroy(component);
            if (target is Component owned) owned.gameObject.components.Remove(owned);
            target.destroyed = true;
            target.SendMessage("OnDestroy");
        }

        internal void SendMessage(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Creates the component on this object and runs its Awake, as Unity does.</summary>
        public Component AddComponent(Type componentType) {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            components.Add(component);
            component.SendMessage("Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }
}
