// A stand-in for the Unity engine, which can't be had here: only what the game's scripts, the example
// and the tests call. Engine.Frame plays one frame: Start, Update, coroutines, animators, physics, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var clone = Engine.Clone(original, parent);
            clone.name += "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static void Destroy(GameObject obj)
        {
            Engine.destroyed.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool gone;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            // A new object is a root of the loaded scenes until it is given a parent.
            transform.parent = null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Calls the method of that name on each behaviour of the object, private ones too.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(obj => obj.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => _parent;
            set
            {
                (_parent?.children ?? Engine.roots).Remove(this);
                _parent = value;
                (_parent?.children ?? Engine.roots).Add(this);
            }
        }

        /// <summary>The position follows the parent's by translation only.</summary>
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    /// <summary>The frame loop that the Unity player runs. A prefab is an object left out of roots.</summary>
    public static class Engine
    {
        public static readonly List<Transform> roots = new List<Transform>();
        public static int frameCount;
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float wake)> _routines = new List<(MonoBehaviour, IEnumerator, float)>();

        public static void Reset()
        {
            roots.Clear();
            destroyed.Clear();
            _routines.Clear();
            Physics2D.contacts.Clear();
            frameCount = 0;
            Time.time = 0;
            Input.Next();
            Input.Next();
            Application.hasQuit = false;
        }

        /// <summary>Every object in the loaded scenes, in scene order.</summary>
        public static IEnumerable<GameObject> Live()
        {
            return roots.ToList().SelectMany(Tree);
        }

        internal static List<T> All<T>()
        {
            return Live().SelectMany(obj => obj.components.OfType<T>()).ToList();
        }

        private static IEnumerable<GameObject> Tree(Transform transform)
        {
            return transform.children.ToList().SelectMany(Tree).Prepend(transform.gameObject);
        }

        public static void Frame(params KeyCode[] keys)
        {
            Input.Next(keys);
            frameCount++;
            Time.time = frameCount * Time.deltaTime;
            var behaviours = All<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in behaviours)
            {
                Call(behaviour, "Update");
            }
            foreach (var waiting in _routines.ToList().Where(waiting => Time.time >= waiting.wake - 0.001f))
            {
                _routines.Remove(waiting);
                Resume(waiting.owner, waiting.routine);
            }
            foreach (var animator in All<Animator>())
            {
                animator.Tick();
            }
            Physics2D.Step();
            foreach (var obj in destroyed)
            {
                (obj.transform.parent?.children ?? roots).Remove(obj.transform);
                foreach (var part in Tree(obj.transform))
                {
                    part.gone = true;
                }
            }
            destroyed.Clear();
            _routines.RemoveAll(waiting => waiting.owner.gameObject.gone);
        }

        internal static void Call(MonoBehaviour behaviour, string methodName, object value = null)
        {
            var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        /// <summary>Runs a coroutine to its next yield, then waits for the time it asks.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                _routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var clone = new GameObject(original.name) { tag = original.tag };
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.rotation = original.transform.rotation;
            foreach (var component in original.components)
            {
                var copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (var child in original.transform.children.ToList())
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }
    }

    public enum KeyCode { A, D, E, Q, Z, LeftShift, UpArrow, LeftArrow, RightArrow, KeypadPlus, Keypad0, Keypad9 }

    /// <summary>The keys held this frame, against those held the frame before.</summary>
    public static class Input
    {
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _last = new HashSet<KeyCode>();

        internal static void Next(params KeyCode[] keys)
        {
            _last = _held;
            _held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _held.Contains(key) && !_last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !_held.Contains(key) && _last.Contains(key);

        /// <summary>Takes the keypad names "[0]" to "[9]".</summary>
        public static bool GetKeyDown(string name) => GetKeyDown(Enum.Parse<KeyCode>("Keypad" + name.Trim('[', ']')));
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static bool hasQuit;
        public static void Quit() => hasQuit = true;
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();
        public static void InitState(int seed) => _random = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => _random.Next(minInclusive, maxExclusive);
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

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public struct Color
    {
        public static Color magenta;
    }

    public class SpriteRenderer : Behaviour { }
}

// PlayerMangament.cs imports this namespace and calls nothing in it; a namespace needs a type to exist.
namespace UnityEngine.Animations
{
    internal class Placeholder { }
}
