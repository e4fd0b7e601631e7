// Stand-in for the Unity engine: scene objects, components and their lifecycle, with only the
// members this project calls. Engine.Frame is the host's call that Unity makes itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj)
        {
            obj._destroyed = true;
            if (obj is Component component)
                component.gameObject._components.Remove(component);
            if (obj is GameObject go)
            {
                Engine.objects.Remove(go);
                go._components.ForEach(c => c._destroyed = true);
                foreach (var child in Engine.objects.Where(o => o.transform._parent == go.transform).ToList())
                    Destroy(child);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.SelectMany(o => o._components).OfType<T>().ToArray();
        }

        /// <summary>
        /// Copies a prefab GameObject with its components; each copy is woken as AddComponent does.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = original.transform.position;
            foreach (var component in original._components.Where(c => !(c is Transform)))
                copy.Add((Component)component.MemberwiseClone());
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        public string name;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Add((Component)Activator.CreateInstance(typeof(T)));
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return _components.FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool _started;
    }

    /// <summary>
    /// World position is the parent's plus the local one: translation only, as this 2D game needs.
    /// </summary>
    public class Transform : Component
    {
        internal Transform _parent;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public void SetParent(Transform parent)
        {
            var worldPosition = position;
            _parent = parent;
            position = worldPosition;
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = Quaternion.Euler(localRotation.eulerAngles + eulers);
        }
    }

    /// <summary>
    /// The host's part of the engine: the scene's objects and the frame loop.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// Starts every component that has not started, then updates every live one.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = objects.SelectMany(o => o._components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b._started))
            {
                behaviour._started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b))
                Call(behaviour, "Update");
        }

        /// <summary>
        /// Empties the scene, as loading a new scene does.
        /// </summary>
        public static void Clear()
        {
            objects.ToList().ForEach(Object.Destroy);
        }

        internal static void Call(Component component, string method)
        {
            if (!(component is MonoBehaviour))
                return;
            // The most derived declaration wins, private or not, as a hidden Update is never called.
            for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                  BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (info != null)
                {
                    info.Invoke(component, null);
                    return;
                }
            }
        }
    }
}
