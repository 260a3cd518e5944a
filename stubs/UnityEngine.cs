// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, vectors, screen,
// random, time, Resources and one frame step that plays the engine's loop. No renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the parts of the Unity engine that the game and its tests use. Objects compare
    /// equal to null once destroyed, and game objects hold components. It also gives a fixed
    /// screen, random numbers, text resources and a PlayerLoop. Nothing runs on its own: tests move
    /// time with Step or Run, which call Start and Update by reflection and then advance the
    /// registered tickers.
    /// </summary>
    public class Object
    {
        internal bool m_Destroyed;

        public string name { get; set; }

        /// <summary>
        /// Destroying a GameObject calls OnDestroy on its MonoBehaviours and drops them from the
        /// frame loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Destroy acts at once here, while Unity waits until the end of the frame; anything
            // but a GameObject is ignored here, whereas Unity's Destroy also removes a single
            // component.
            GameObject go = obj as GameObject;
            if ((object)go == null || go.m_Destroyed)
            {
                return;
            }
            go.m_Destroyed = true;
            foreach (Component component in go.Components)
            {
                if (component is MonoBehaviour)
                {
                    PlayerLoop.Remove((MonoBehaviour)component);
                    PlayerLoop.Call((MonoBehaviour)component, "OnDestroy");
                }
            }
        }

        private static bool IsNull(Object obj)
        {
            Component component = obj as Component;
            return (object)obj == null || obj.m_Destroyed || ((object)component != null && component.gameObject.m_Destroyed);
        }

        // As in Unity, a destroyed object, or a component of one, compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool m_Active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where a new Unity GameObject has a plain
            // Transform.
            transform = (RectTransform)AddComponent(typeof(RectTransform));
        }

        public RectTransform transform { get; private set; }

        public bool activeSelf
        {
            get
            {
                return m_Active;
            }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes here: unlike Unity, no OnEnable or OnDisable is called.
            m_Active = value;
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            Components.Add(component);
            // Unlike Unity, AddComponent here calls neither Awake nor OnEnable; the behaviour only
            // joins the loop and gets Start on the next Step.
            if (component is MonoBehaviour)
            {
                PlayerLoop.Add((MonoBehaviour)component);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // The first component of type T or derived from it.
        public T GetComponent<T>() where T : class
        {
            foreach (Component component in Components)
            {
                if (component is T)
                {
                    return component as T;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public RectTransform transform
        {
            get
            {
                return gameObject.transform;
            }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get
            {
                return new Vector3(0f, 0f, 0f);
            }
        }

        public static Vector3 one
        {
            get
            {
                return new Vector3(1f, 1f, 1f);
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public override string ToString()
        {
            return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    // A fixed portrait screen.
    public static class Screen
    {
        public static int width = 900;
        public static int height = 1600;
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        /// <summary>
        /// The maximum is excluded. With min above max the roll lies between the two, max excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            if (min > max)
            {
                return s_Random.Next(max + 1, min + 1);
            }
            return min == max ? min : s_Random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Resources
    {
        // Loads Resources/path.txt beside the program as a TextAsset.
        public static T Load<T>(string path) where T : Object
        {
            // Only .txt files are read here, and any T other than TextAsset gives null, whereas
            // Unity loads any asset type from Resources folders.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file))
            {
                return null;
            }
            TextAsset asset = new TextAsset();
            asset.name = path;
            asset.text = File.ReadAllText(file);
            return asset as T;
        }
    }

    /// <summary>
    /// The engine's loop, played by the host: Step runs one frame.
    /// </summary>
    public static class PlayerLoop
    {
        private static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static HashSet<MonoBehaviour> s_Started = new HashSet<MonoBehaviour>();
        private static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        // Tweens and delayed calls: each is advanced by the frame's time and dropped once it
        // answers false.
        private static List<Func<float, bool>> s_Tickers = new List<Func<float, bool>>();

        internal static void Add(MonoBehaviour behaviour)
        {
            s_Behaviours.Add(behaviour);
        }

        internal static void Remove(MonoBehaviour behaviour)
        {
            s_Behaviours.Remove(behaviour);
        }

        internal static void AddTicker(Func<float, bool> ticker)
        {
            s_Tickers.Add(ticker);
        }

        internal static void Call(MonoBehaviour behaviour, string method)
        {
            Type type = behaviour.GetType();
            MethodInfo info;
            if (!s_Methods.TryGetValue(type.FullName + "." + method, out info))
            {
                info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                s_Methods[type.FullName + "." + method] = info;
            }
            if (info != null)
            {
                info.Invoke(behaviour, null);
            }
        }

        private static bool IsRunning(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeSelf && !behaviour.gameObject.m_Destroyed;
        }

        /// <summary>
        /// Start once on each active, enabled behaviour not yet started, then Update on each, then
        /// the tweens and delayed calls.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>(s_Behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsRunning(behaviour) && s_Started.Add(behaviour))
                {
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsRunning(behaviour) && s_Started.Contains(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            List<Func<float, bool>> tickers = new List<Func<float, bool>>(s_Tickers);
            foreach (Func<float, bool> ticker in tickers)
            {
                if (!ticker(deltaTime))
                {
                    s_Tickers.Remove(ticker);
                }
            }
        }

        // Runs frames of the given length for that many seconds.
        public static void Run(float seconds, float deltaTime)
        {
            int frames = (int)Math.Round(seconds / deltaTime);
            for (int i = 0; i < frames; i++)
            {
                Step(deltaTime);
            }
        }
    }
}
