// Stand-in for the Unity engine (namespace UnityEngine): not Unity's code, only the members that
// the game's scripts call, with the behaviour they rely on, and the Engine class through which a
// host (the example, the tests) registers scenes, loads one and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: scenes in build order, the objects, the frame loop.</summary>
    public static class Engine
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static bool loading;
        internal static double now;
        internal static int frame;
        static int? pending;

        /// <summary>A fresh start: no scenes, no objects, empty PlayerPrefs, normal time and sound.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) g.Kill();
            scenes.Clear();
            routines.Clear();
            pending = null;
            now = frame = 0;
            Time.timeScale = AudioListener.volume = 1;
            PlayerPrefs.DeleteAll();
            Application.OpenedURLs.Clear();
            Application.QuitRequested = false;
        }

        /// <summary>Adds a scene to the build; its index is the order of registration.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        internal static void Load(string name)
        {
            // An unknown name throws here, whereas Unity logs an error and loads nothing.
            int index = scenes.FindIndex(s => string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase));
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
            pending = index;
        }

        /// <summary>
        /// This stub does no range check, so a bad index fails only at the next Step, when
        /// scenes[index] throws. Unity logs an error instead.
        /// </summary>
        internal static void Load(int index) => pending = index;

        /// <summary>Keeps a scene object out of the scene as an asset: only its clones live.</summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (var t in go.transform.children) Prefab(t.gameObject);
            return go;
        }

        /// <summary>Every component of type T on the scene's objects, inactive ones too.</summary>
        public static T[] Find<T>() => objects.SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>Plays physics: each object gets OnCollisionEnter with the other one.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            a.Message("OnCollisionEnter", new Collision(b));
            b.Message("OnCollisionEnter", new Collision(a));
        }

        /// <summary>One frame: a pending scene load, then Start, Update, coroutines and invokes.</summary>
        public static void Step(float seconds = 1f / 60)
        {
            frame++;
            if (pending.HasValue)
            {
                int index = pending.Value;
                pending = null;
                foreach (var g in objects.ToList()) if (!g.Root.keep) g.Kill();
                int first = objects.Count;
                loading = true;
                Application.loadedLevel = index;
                scenes[index].build();
                loading = false;
                // Only OnEnable and then Start are sent. This stub never calls Awake, which Unity
                // calls on each active script as its scene loads.
                foreach (var g in objects.Skip(first).ToList()) if (g.transform.parent == null && g.activeSelf) g.Message("OnEnable");
                Console.WriteLine("[engine] scene '" + scenes[index].name + "' loaded");
            }
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live.Where(b => !b.started && b.Alive))
            {
                b.started = true;
                if (b.Send("Start") is IEnumerator e) b.StartCoroutine(e);
            }
            foreach (var b in live) if (b.started && b.Alive) b.Send("Update");
            foreach (var r in routines.ToList())
                if (!r.owner.gameObject.destroyed && r.frame != frame && now >= r.resume) r.Advance();
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
        }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public double resume;
        public int frame;
        public string invoke;

        public void Advance()
        {
            frame = Engine.frame;
            if (!body.MoveNext()) Engine.routines.Remove(this);
            else resume = body.Current is WaitForSeconds w ? Engine.now + w.seconds : 0;
        }
    }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// Unity also calls Awake on the clone's scripts. This stub sends only OnEnable, and Start
        /// waits for the next Step.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = original.Clone(position - original.transform.position);
            clone.name = original.name + "(Clone)";
            clone.transform.rotation = rotation;
            if (clone.activeSelf) clone.Message("OnEnable");
            return clone;
        }

        /// <summary>
        /// Unity destroys at the end of the frame and sends OnDisable and OnDestroy. This stub
        /// removes the object and its children at once, sends nothing and detaches the object from
        /// its parent.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            obj.transform.parent = null;
            obj.Kill();
        }

        public static void DontDestroyOnLoad(GameObject target) => target.keep = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, keep;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            Attach(transform = new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!Engine.loading && was != activeInHierarchy) Message(value ? "OnEnable" : "OnDisable");
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>Sends a message to this object's enabled scripts and to its active children's.</summary>
        internal void Message(string method, params object[] args)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) if (b.enabled) b.Send(method, args);
            foreach (var t in transform.children.ToList()) if (t.gameObject.active) t.gameObject.Message(method, args);
        }

        /// <summary>Copies this object, its components and children, all moved by offset.</summary>
        internal GameObject Clone(Vector3 offset)
        {
            var c = new GameObject(name) { tag = tag, active = active };
            if (transform is RectTransform) c.AddComponent<RectTransform>();
            c.transform.position = transform.position + offset;
            c.transform.rotation = transform.rotation;
            c.transform.localScale = transform.localScale;
            foreach (var k in components) if (k != transform) c.Attach(k.CloneFor(c));
            foreach (var t in transform.children) t.gameObject.Clone(offset).transform.parent = c.transform;
            return c;
        }

        internal void Kill()
        {
            destroyed = true;
            Engine.objects.Remove(this);
            foreach (var t in transform.children) t.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CloneFor(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is MonoBehaviour b) b.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool started;

        internal bool Alive => !gameObject.destroyed && gameObject.activeInHierarchy && enabled;

        /// <summary>Calls the method of exactly that name, private ones too, if the script has it.</summary>
        internal object Send(string method, params object[] args)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void Invoke(string methodName, float time) => Run(new Routine { owner = this, body = Later(methodName, time), invoke = methodName });

        public void CancelInvoke(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.invoke == methodName);

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }

        public void StartCoroutine(IEnumerator routine) => Run(new Routine { owner = this, body = routine });

        static void Run(Routine r)
        {
            Engine.routines.Add(r);
            r.Advance();
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field, so moving a parent leaves its children where they are, while in Unity
        /// children move with it. localScale likewise has no effect on children.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Matches only direct children by name, while Unity's Find also takes paths such as a/b.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        /// <summary>Turns the forward axis (z) toward the target, keeping y up.</summary>
        public void LookAt(Transform target)
        {
            if (target == null) return;
            var d = System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(
                target.position.x - position.x, target.position.y - position.y, target.position.z - position.z));
            var q = System.Numerics.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.X, d.Z), -MathF.Asin(d.Y), 0);
            rotation = new Quaternion(q.X, q.Y, q.Z, q.W);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        internal Collision(GameObject other) => gameObject = other;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested;
        public static int loadedLevel { get; internal set; }

        public static void LoadLevel(string name) => Engine.Load(name);
        public static void LoadLevel(int index) => Engine.Load(index);

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Console.WriteLine("[host] open URL " + url);
        }

        public static void Quit()
        {
            QuitRequested = true;
            Console.WriteLine("[host] quit");
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory for the process and holding only ints, whereas Unity's PlayerPrefs
        /// persist between runs.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }
}
