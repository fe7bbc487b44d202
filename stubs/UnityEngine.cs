// A stand-in for the Unity engine and its UI and TextMeshPro packages, not the engine: only what src/ and example/ call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeFieldAttribute : Attribute { }
    public class HideInInspectorAttribute : Attribute { }
    public struct Quaternion { public static Quaternion identity => default; }
    /// <summary>
    /// localScale starts at zero in this stub, while Unity's Transform starts at (1, 1, 1).
    /// </summary>
    public class Transform { public Vector3 position, localScale; }

    public class MonoBehaviour : Component
    {
        internal bool started;
        // Unity calls messages by name, private ones too.
        internal void Send(string name, params object[] args) =>
            GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    /// <summary>
    /// This stub applies no gravity, while a Unity Rigidbody2D is pulled by gravity by default.
    /// </summary>
    public class Rigidbody2D : Component { public Vector2 velocity; }

    public class Collider2D : Component // a box around its object
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// Here any two overlapping colliders trigger OnTriggerEnter2D. Unity also needs isTrigger
        /// set and a Rigidbody2D on one of them.
        /// </summary>
        internal bool Touches(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) <= (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) <= (size.y + other.size.y) / 2;
        }
    }
    public class AudioSource : Component { public int plays; public void Play() => plays++; }
    public static class Time { public static float deltaTime; }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, d = MathF.Sqrt(dx * dx + dy * dy);
            return d <= maxDistanceDelta ? target : new Vector2(current.x + dx / d * maxDistanceDelta, current.y + dy / d * maxDistanceDelta);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public class Object
    {
        // As in Unity, an object that has left the loaded scene equals null.
        static bool Alive(Object o) => (o as GameObject ?? (o as Component)?.gameObject)?.gone == false;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T[] FindObjectsOfType<T>() => Engine.objects.SelectMany(o => o.components).OfType<T>().ToArray();
        public static void Destroy(GameObject obj) => obj.destroyed = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Components are shallow copies here, so references still point at the original's
            // objects, where Unity remaps them to the copy. localScale is not copied, while Unity
            // copies the prefab's scale.
            var copy = new GameObject(null) { tag = original.tag };
            copy.transform.position = position;
            foreach (var c in original.components)
                copy.Attach((Component)c.MemberwiseClone());
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public readonly Transform transform = new();
        internal readonly List<Component> components = new();
        internal bool destroyed, gone;
        /// <summary>
        /// This stub ignores the name, while Unity stores it.
        /// </summary>
        public GameObject(string name) => Engine.objects?.Add(this);
        public T AddComponent<T>() where T : Component, new() => Attach(new T());

        internal T Attach<T>(T component) where T : Component
        {
            components.Add(component);
            component.gameObject = this;
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
    }

    public class Animator : Component
    {
        public readonly Dictionary<string, bool> bools = new();
        public string state;
        public void SetBool(string name, bool value) => bools[name] = value;
        public void Play(string stateName) => state = stateName;
    }

    public class Camera : Component
    {
        public float orthographicSize;
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub takes any camera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
    }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new();
        /// <summary>
        /// An axis that was never set reads 0 here, while Unity throws.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Random
    {
        public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// This stub keeps the values in memory only, while Unity saves them to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new();
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key) => ints.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Engine
    {
        internal static List<GameObject> objects;
        internal static string pending;
        static HashSet<(Collider2D a, Collider2D b)> touching = new();
        public static string scene;
        public static Action<string> build;

        public static void Frame(float deltaTime)
        {
            if (pending != null)
            {
                objects?.ForEach(o => o.gone = true);
                objects = new();
                scene = pending;
                pending = null;
                build(scene);
            }
            Time.deltaTime = deltaTime;
            var fresh = Object.FindObjectsOfType<MonoBehaviour>().Where(m => !m.started).ToList();
            // Objects added mid-frame get Awake on the next frame here, while Unity runs it inside
            // AddComponent or Instantiate.
            fresh.ForEach(m => m.Send("Awake")); // all Awakes before any Start
            fresh.ForEach(m => { m.started = true; m.Send("Start"); });
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position.x += body.velocity.x * deltaTime;
                body.transform.position.y += body.velocity.y * deltaTime;
            }
            var colliders = Object.FindObjectsOfType<Collider2D>();
            var now = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b))).Where(p => p.a.Touches(p.b)).ToHashSet();
            foreach (var (a, b) in now.Except(touching).SelectMany(p => new[] { p, (p.b, p.a) }))
                foreach (var m in a.gameObject.components.OfType<MonoBehaviour>())
                    m.Send("OnTriggerEnter2D", b);
            touching = now;
            foreach (var name in new[] { "Update", "LateUpdate" })
                foreach (var m in Object.FindObjectsOfType<MonoBehaviour>())
                    m.Send(name);
            // What Destroy was given leaves the scene at the end of the frame.
            objects.RemoveAll(o => o.gone = o.destroyed);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { public static void LoadScene(string sceneName) => Engine.pending = sceneName; }
}

namespace UnityEngine.UI
{
    public class Button : Component { public readonly ButtonClickedEvent onClick = new(); }

    public class ButtonClickedEvent
    {
        Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void RemoveAllListeners() => listeners = null;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component { public string text; }
}
