// A stand-in for the Unity engine (no rendering): objects, components, the hierarchy and the
// lifecycle that the engine runs (Awake, OnEnable, OnDisable, Start, Update), a frame loop and the
// user's clicks and drags.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.components.Add(component);
            Engine.Sync();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Sync();
        }

        /// <summary>
        /// A method that no component has is skipped silently in this stub, unlike Unity, whose
        /// SendMessage by default logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToArray()) Engine.Call(component, methodName);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awoken, onEnabled, started;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            for (int i = 0; i < transform.childCount; i++)
            {
                T found = transform.GetChild(i).GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        internal virtual bool isOn => gameObject.activeInHierarchy;
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set { _enabled = value; Engine.Sync(); } }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
        internal override bool isOn => isActiveAndEnabled;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        Vector3 _localEulerAngles;
        public Vector3 localPosition;

        public Transform parent
        {
            get => _parent;
            // The new parent leaves localPosition unchanged in this stub, unlike Unity, where
            // setting parent keeps the world position and recomputes localPosition.
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); Engine.Sync(); }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// World position here is just the sum of local positions, unlike Unity, which also applies
        /// each parent's rotation and scale.
        /// </summary>
        public Vector3 position => parent == null ? localPosition : parent.position + localPosition;

        // Unity hands the angles back in [0, 360)
        public Vector3 localEulerAngles
        {
            get => _localEulerAngles;
            set => _localEulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0f ? angle + 360f : angle;
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current?.children.FirstOrDefault(child => child.name == part);
            }
            return current;
        }
    }

    public class Time
    {
        public static float deltaTime;
    }

    // The engine's own part: the scene's objects, the frame loop and the user's input.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded, syncing, again;

        public static IReadOnlyList<GameObject> Objects => objects;

        // drops the scene that was loaded; the objects made next belong to the new one
        public static void NewScene()
        {
            objects.Clear();
            components.Clear();
            loaded = false;
        }

        // the scene is built with all its fields set: Awake and OnEnable of what is active
        public static void Load()
        {
            loaded = true;
            Sync();
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Component[] list = components.ToArray();
            foreach (var component in list)
            {
                if (!component.started && component.isOn)
                {
                    component.started = true;
                    Call(component, "Start");
                }
            }
            foreach (var component in list)
            {
                if (component.started && component.isOn) Call(component, "Update");
            }
        }

        public static bool Click(UI.Button button)
        {
            if (!button.gameObject.activeInHierarchy || !button.interactable) return false;
            button.onClick.Invoke();
            return true;
        }

        public static void Drag(GameObject target, Vector2 delta)
        {
            if (!target.activeInHierarchy) return;
            foreach (var handler in target.components.OfType<EventSystems.IDragHandler>().ToArray())
            {
                Guard(() => handler.OnDrag(new EventSystems.PointerEventData { delta = delta }));
            }
        }

        // the editor's scene view: OnDrawGizmos of what is active, the lines kept in Gizmos.lines
        public static void DrawGizmos()
        {
            Gizmos.lines.Clear();
            foreach (var component in components.ToArray())
            {
                if (component.isOn) Call(component, "OnDrawGizmos");
            }
        }

        internal static void Sync()
        {
            if (!loaded) return;
            if (syncing) { again = true; return; }
            syncing = true;
            do
            {
                again = false;
                foreach (var component in components.ToArray())
                {
                    if (!component.awoken && component.gameObject.activeInHierarchy)
                    {
                        component.awoken = true;
                        Call(component, "Awake");
                    }
                    if (component.awoken && component.onEnabled != component.isOn)
                    {
                        component.onEnabled = !component.onEnabled;
                        Call(component, component.onEnabled ? "OnEnable" : "OnDisable");
                    }
                }
            } while (again);
            syncing = false;
        }

        internal static void Call(Component component, string methodName)
        {
            var key = (component.GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = key.Item1; type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            if (method != null) Guard(() => method.Invoke(component, null));
        }

        // as in Unity, an exception in a callback is written out and the frame goes on
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }
    }
}
