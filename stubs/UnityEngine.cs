// A stand-in for Unity's engine API (UnityEngine), written for the scripts in src/: only the
// members they call, behaving by the engine's rules that ../shared/STANDIN.md lists, plus the
// Host class through which a host program builds scenes and runs frames. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        internal virtual bool Dead => destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !(o is null) && !o.Dead;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public bool activeSelf => activeSelfValue;
        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active => activeInHierarchy;
        public bool activeInHierarchy => activeSelfValue && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Only activeSelf changes, and newly active behaviours get Awake; no OnEnable or
            // OnDisable is sent here, unlike Unity.
            activeSelfValue = value;
            if (value) Host.AwakeNewlyActive();
        }

        public T GetComponent<T>()
        {
            if (transform is T t) return t;
            foreach (var c in components)
                if (c is T found) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            // A RectTransform replaces the plain one; the host adds it before parenting.
            if (c is Transform replacement)
            {
                transform = replacement;
                return c;
            }
            components.Add(c);
            if (c is MonoBehaviour b) Host.behaviours.Add(b);
            Host.AwakeNewlyActive();
            return c;
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o && o.activeInHierarchy && o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(o => o && o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool Dead => gameObject is null ? destroyed : gameObject.Dead;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public virtual Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.Resume(c);
            return c;
        }

        public void Invoke(string methodName, float time) =>
            Host.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public override Transform transform => this;
        public Vector3 forward => new Vector3(0, 0, 1);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // Parent rotation and scale are ignored here: world position is the parent's plus the
            // local offset, while Unity applies the parent's rotation and scale.
            get => parentValue is null ? localPosition : parentValue.position + localPosition;
            set => localPosition = parentValue is null ? value : value - parentValue.position;
        }

        public Transform parent
        {
            get => parentValue;
            set
            {
                var world = position;
                parentValue?.children.Remove(this);
                parentValue = value;
                value?.children.Add(this);
                position = world;
                Host.AwakeNewlyActive();
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);

        public void Normalize()
        {
            float length = (float)Math.Sqrt(x * x + y * y);
            if (length > 1e-5f) { x /= length; y /= length; } else { x = 0; y = 0; }
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 zero => new Vector3(0, 0, 0);
        public float sqrMagnitude => x * x + y * y + z * z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a - b).sqrMagnitude);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta || distance == 0) return target;
            return current + (target - current) * (maxDistanceDelta / distance);
        }

    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Round(float f) => (float)Math.Round(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last asked for, as the renderer's stand-in.</summary>
        public string lastStateName;
        public void Play(string stateName) => lastStateName = stateName;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>How many times the clip was started, as the speaker's stand-in.</summary>
        public int timesPlayed;
        public void Play() => timesPlayed++;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider ? collider.transform : null;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public class Camera : Behaviour
    {
        static Camera mainCamera;
        public static Camera main => mainCamera ??= new Camera();
        /// <summary>
        /// Screen x and y are kept as world x and y here, while Unity projects the point through
        /// the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, -10), new Vector3(0, 0, 1));
    }

    public static class Physics2D
    {
        static IEnumerable<CircleCollider2D> Colliders(int layerMask) =>
            Host.objects.Where(o => o && o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<CircleCollider2D>()).Where(c => c.enabled);

        /// <summary>With distance 0 this is an overlap test, the only use the scripts make of it.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            Colliders(layerMask)
                .Select(c => (c, d: Vector3.Distance(c.transform.position, origin)))
                .Where(p => p.d <= radius + p.c.radius)
                .OrderBy(p => p.d)
                .Select(p => new RaycastHit2D { collider = p.c }).ToArray();

        /// <summary>
        /// Direction and distance are ignored here, and the first collider in object order whose
        /// circle holds the origin is returned, while Unity casts along the ray and reports the
        /// nearest hit.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask)
        {
            Vector2 point = ray.origin;
            var hit = Colliders(layerMask).FirstOrDefault(c => Vector3.Distance(c.transform.position, point) <= c.radius);
            return new RaycastHit2D { collider = hit };
        }
    }

    public static class Input
    {
        internal static bool pressed, pressedThisFrame;
        public static Vector3 mousePosition;
        /// <summary>
        /// Only "Fire1" pressed through Host.Press counts here, while Unity reads buttons from its
        /// input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && pressedThisFrame;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static bool fullScreen;
        /// <summary>The monitor's stand-in.</summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };

        /// <summary>
        /// Takes effect at once here, while in Unity the switch happens at the end of the current
        /// frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullScreen)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.fullScreen = fullScreen;
        }
    }

    /// <summary>
    /// Only ints, held in memory and lost when the process ends, while Unity also stores floats and
    /// strings and writes them to persistent storage.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// Only raises quitting here and the process goes on, while Unity's player shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int resumeFrame;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    /// <summary>
    /// The host's side of the stand-in, not Unity's API: the live objects, the frame loop, the
    /// mouse press and a reset for tests.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frame;
        internal static bool inFrame;

        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Presses the mouse at a screen point; GetButtonDown("Fire1") is true in the next frame.</summary>
        public static void Press(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.pressed = true;
        }

        /// <summary>One frame: Start for the new, Update for all, then due Invoke calls and coroutines.</summary>
        public static void Step(float deltaTime)
        {
            inFrame = true;
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.pressedThisFrame = Input.pressed;
            Input.pressed = false;
            foreach (var b in Live())
                if (!b.started) { b.started = true; Send(b, "Start"); }
            foreach (var b in Live())
                if (b.started) Send(b, "Update");
            foreach (var call in invokes.Where(i => i.due <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(call);
                if (call.target) Send(call.target, call.method);
            }
            foreach (var c in coroutines.Where(c => c.resumeFrame < frame && c.resumeAt <= Time.time + 1e-4f).ToList())
            {
                coroutines.Remove(c);
                if (c.owner && c.owner.gameObject.activeInHierarchy) Resume(c);
            }
            Input.pressedThisFrame = false;
            inFrame = false;
            SceneManager.LoadPending();
        }

        /// <summary>Destroys every object and drops pending calls: a fresh engine for each test.</summary>
        public static void Reset()
        {
            DestroyAll();
            Time.time = 0;
            Input.pressed = false;
        }

        internal static void DestroyAll()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
        }

        static List<MonoBehaviour> Live() =>
            behaviours.Where(b => b && b.awoken && b.enabled && b.gameObject.activeInHierarchy).ToList();

        internal static void AwakeNewlyActive()
        {
            foreach (var b in behaviours.ToList())
                if (!b.awoken && b && b.gameObject.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); }
        }

        internal static void Resume(Coroutine c)
        {
            if (!c.routine.MoveNext()) return;
            c.resumeFrame = frame;
            // Any yield other than WaitForSeconds, a yielded Coroutine included, resumes in the
            // next frame here, while Unity waits for a yielded coroutine to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            coroutines.Add(c);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static void Send(MonoBehaviour target, string message)
        {
            if (!methods.TryGetValue((target.GetType(), message), out var method))
                for (var type = target.GetType(); method is null && type != null; type = type.BaseType)
                    methods[(target.GetType(), message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            try { method?.Invoke(target, null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }
    }
}
