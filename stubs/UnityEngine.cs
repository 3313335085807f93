// A plain stand-in for Unity's engine (namespace UnityEngine), not Unity itself: only the members that the
// hunter, the game's classes, the example and the tests call.
//
// The host drives it with Engine.Step(delta), one engine frame: it sets Time.deltaTime and moves game time on
// by delta, calls Start once on each live behaviour before its first Update, Update on every live behaviour,
// runs the InvokeRepeating calls that are due, then carries out the destroys that are due, calling OnDestroy
// on the object's behaviours. Awake, Start, Update and OnDestroy are found by name, as Unity does.
// Engine.Clear() empties the scene and sets the clock back to 0.
//
// A GameObject made with new GameObject() stands for a prefab, the editor's part: it is set up with
// AddComponent and fields and is never updated. Object.Instantiate makes its live copies, whose behaviours
// get Awake at once.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static float Distance(Vector2 a, Vector2 b) => (float)System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        // The unit vector, or zero for a vector too short to have a direction.
        public Vector3 normalized
        {
            get
            {
                float length = (float)System.Math.Sqrt(x * x + y * y + z * z);
                return length > 1E-05f ? this * (1f / length) : default;
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public class Object
    {
        internal bool destroyed;

        // False for null and for a destroyed object.
        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        // Destroys a GameObject at the end of the frame in which t seconds of game time have passed.
        public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add(((GameObject)obj, Time.time + t));

        // A live copy of original at position: a new instance of each of its components with their public
        // fields copied, where a field that pointed at the original or one of its components now points at
        // the copy's. Its behaviours get Awake at once.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject();
            copy.transform.position = position;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
            foreach (Component component in original.components.Skip(1))
            {
                copies[component] = copy.Add((Component)System.Activator.CreateInstance(component.GetType()));
            }

            foreach (Component component in original.components.Skip(1))
            {
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    object value = field.GetValue(component);
                    field.SetValue(copies[component], value is Object reference && copies.TryGetValue(reference, out Object own) ? own : value);
                }
            }

            MonoBehaviour[] behaviours = copy.components.OfType<MonoBehaviour>().ToArray();
            Engine.behaviours.AddRange(behaviours);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.Call("Awake");
            }

            return copy;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.behaviours.OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject()
        {
            Add(new Transform());
        }

        public Transform transform => (Transform)components[0];

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Calls the named method of this behaviour after time seconds of game time, then every repeatRate
        // seconds, until its object is destroyed.
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.repeating.Add(new Repeating { behaviour = this, method = methodName, next = Time.time + time, rate = repeatRate });

        internal void Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    internal class Repeating
    {
        public MonoBehaviour behaviour;
        public string method;
        public float next, rate;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        // The upper bound is excluded.
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        // Both bounds are included.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * random.Next(16777217) / 16777216f;
    }

    // The engine's frame and scene: see the top of this file.
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static readonly List<Repeating> repeating = new List<Repeating>();

        internal static readonly List<(GameObject obj, float at)> destroys = new List<(GameObject, float)>();

        public static void Step(float delta)
        {
            Time.deltaTime = delta;
            Time.time += delta;
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started).ToArray())
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }

            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                behaviour.Call("Update");
            }

            foreach (Repeating call in repeating.ToArray())
            {
                for (; call.next <= Time.time; call.next += call.rate)
                {
                    call.behaviour.Call(call.method);
                }
            }

            (GameObject obj, float at)[] due = destroys.Where(d => d.at <= Time.time).ToArray();
            destroys.RemoveAll(d => d.at <= Time.time);
            foreach ((GameObject obj, float at) in due)
            {
                Remove(obj);
            }
        }

        public static void Clear()
        {
            behaviours.Clear();
            repeating.Clear();
            destroys.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
        }

        private static void Remove(GameObject obj)
        {
            if (obj.destroyed)
            {
                return;
            }

            obj.destroyed = true;
            repeating.RemoveAll(r => r.behaviour.gameObject == obj);
            foreach (Component component in obj.components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour && behaviours.Remove(behaviour))
                {
                    behaviour.Call("OnDestroy");
                }
            }
        }
    }
}
