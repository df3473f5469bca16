// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the members
// that the game and its start call, each doing the plain thing so that the game's scripts run in a console.
// Physics, rendering and sound output are not rebuilt: a played sound, particle or animation prints a line.
// Engine, at the bottom, is this stand-in's own: it does what Unity does for its host, one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(b, null)) return ReferenceEquals(a, null) || a.destroyed;
            if (ReferenceEquals(a, null)) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Engine.doomed.Add(obj); }
        public static void Destroy(Object obj, float t) { Engine.Schedule(obj, null, t, 0, () => Engine.doomed.Add(obj)); }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.activeSelf = source.activeSelf;
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            // Only the object's own components are copied, by a shallow MemberwiseClone: children
            // are not cloned, and arrays and other references stay shared with the original. Unity
            // clones the whole hierarchy and gives serialized fields their own copies.
            foreach (var component in source.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                copy.components.Add(clone);
            }
            copy.Wake();
            if (original is GameObject) return (T)(Object)copy;
            return (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original);
            var transform = (copy as GameObject ?? ((Component)(Object)copy).gameObject).transform;
            transform.position = position;
            transform.rotation = rotation;
            return copy;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept, prefab;
        /// <summary>
        /// Any string can be set as a tag here, whereas Unity throws for a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        internal bool activeSelf = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only Awake is sent here; Unity also sends OnEnable on activation and OnDisable on
        /// deactivation.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // During a scene build, Awake is put off until the build ends; Unity runs Awake inside
            // AddComponent when the object is active.
            if (!Engine.building) Wake();
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        // Awake runs once, when the object is live and active.
        internal void Wake()
        {
            if (prefab || destroyed || !activeInHierarchy) return;
            foreach (var behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Engine.Send(behaviour, "Awake");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        /// <summary>
        /// Setting a component's name has no visible effect in this stub, whereas Unity renames the
        /// component's GameObject.
        /// </summary>
        public override string name { get { return gameObject.name; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(this, methodName, time, repeatRate, () => Engine.Send(this, methodName));
        }

        public void CancelInvoke(string methodName)
        {
            Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name == methodName);
        }

        /// <summary>
        /// Unlike Unity, no Coroutine is returned, and a running coroutine is not stopped when its
        /// object is deactivated; it stops only when its behaviour is destroyed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform parent;

        /// <summary>
        /// Here parenting only affects activeInHierarchy: position, rotation and scale stay world
        /// values that do not follow the parent, unlike in Unity.
        /// </summary>
        public void SetParent(Transform parent) { this.parent = parent; }

        public void Rotate(float x, float y, float z)
        {
            var angles = rotation.eulerAngles;
            rotation = Quaternion.Euler(angles.x + x, angles.y + y, angles.z + z);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})"); }
    }

    // Kept as Euler angles in degrees: nothing here needs more of a rotation.
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3((x % 360 + 360) % 360, (y % 360 + 360) % 360, (z % 360 + 360) % 360) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public override string ToString() { return FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"); }
    }

    [Flags]
    public enum RigidbodyConstraints2D { FreezePositionX = 1, FreezeRotation = 4 }

    // Moves its transform by velocity each frame; no gravity or collision solving.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public void Play() { Debug.Log(name + ": particles play"); }
    }

    public class Animator : Behaviour { }

    public class Animation : Behaviour
    {
        public void Play(string animation) { Debug.Log(name + ": animation " + animation + " plays"); }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop, whereas in Unity it
        /// turns false when such a clip finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("AudioSource plays " + clip.name + (loop ? " (loop)" : ""));
        }

        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)Engine.time; } }
    }

    public enum KeyCode { Escape = 27 }

    // A button or key is down during the one frame after Engine.Press.
    public static class Input
    {
        /// <summary>
        /// Any button name is accepted here, whereas Unity throws an ArgumentException for a button
        /// not set up in its Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return Engine.down.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key.ToString()); }
    }

    public static class Application
    {
        /// <summary>
        /// No OnApplicationQuit is sent and PlayerPrefs are not written here, whereas Unity saves
        /// PlayerPrefs on quit.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.Quitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))); }
        }
    }

    // Strings in memory; Save writes them beside the program, and the next start reads them.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        internal static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                return prefs ??= File.Exists(file)
                    ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
        }

        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static string GetString(string key) { return Prefs.TryGetValue(key, out var value) ? value : ""; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void Save() { File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value)); }
    }

    // The leaderboard is a sign-in service: no player is signed in here, so every report answers false.
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social.ReportScore " + score + " to " + board + ": no player signed in");
            callback(false);
        }
    }

    // What Unity does for its host, one frame at a time: this stand-in's own, not Unity's.
    public static class Engine
    {
        internal class Timer
        {
            public Object owner;
            public string name;
            public double due;
            public float repeat;
            public Action act;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> prefabs = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static List<Object> doomed = new List<Object>();
        internal static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();
        internal static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static int? pending;
        internal static SceneManagement.Scene active = new SceneManagement.Scene { buildIndex = -1 };
        internal static double time;
        internal static bool building;

        public static bool Quitting { get; internal set; }
        public static IReadOnlyList<GameObject> Objects { get { return objects; } }
        public static IReadOnlyList<GameObject> Prefabs { get { return prefabs; } }

        // Destroys every object and forgets the time, the timers and the unsaved PlayerPrefs.
        public static void Reset()
        {
            foreach (var go in objects.ToList()) Kill(go);
            prefabs.Clear();
            timers.Clear();
            doomed.Clear();
            pressed.Clear();
            pending = null;
            active = new SceneManagement.Scene { buildIndex = -1 };
            time = 0;
            Quitting = false;
            PlayerPrefs.prefs = null;
        }

        public static void AddScene(int index, string name, Action build) { scenes[index] = (name, build); }

        // A template: not live, not found, not updated, only copied by Instantiate.
        public static void MakePrefab(GameObject go)
        {
            objects.Remove(go);
            go.prefab = true;
            prefabs.Add(go);
        }

        public static void Press(string buttonOrKey) { pressed.Add(buttonOrKey); }

        public static void Contact(GameObject a, GameObject b, bool trigger)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var behaviour in self.components.OfType<MonoBehaviour>().ToList())
                    Send(behaviour, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D",
                        trigger ? other.GetComponent<Collider2D>() : new Collision2D { gameObject = other });
        }

        // Returns true when the frame ended with a scene load.
        public static bool RunFrame(float deltaTime)
        {
            down = pressed;
            pressed = new HashSet<string>();
            Time.deltaTime = deltaTime;
            time += deltaTime;
            foreach (var body in Live<Rigidbody2D>())
            {
                var p = body.transform.position;
                float dx = (body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0 ? 0 : body.velocity.x;
                body.transform.position = new Vector3(p.x + dx * deltaTime, p.y + body.velocity.y * deltaTime, p.z);
            }
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // Only Start and Update are sent; Unity would also call FixedUpdate and LateUpdate,
            // and this loop has no such pass.
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => b.started)) Send(behaviour, "Update");
            RunTimers();
            KillDoomed();
            down.Clear();
            if (pending == null) return false;
            Load(pending.Value);
            return true;
        }

        static List<T> Live<T>() where T : Component
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>())
                .Where(c => !(c is MonoBehaviour b) || b.enabled && b.awoken).ToList();
        }

        static void RunTimers()
        {
            while (true)
            {
                var next = timers.Where(t => t.due <= time).OrderBy(t => t.due).FirstOrDefault();
                if (next == null) return;
                timers.Remove(next);
                if (next.owner == null) continue;
                if (next.repeat > 0)
                {
                    next.due += next.repeat;
                    timers.Add(next);
                }
                next.act();
            }
        }

        static void Load(int index)
        {
            pending = null;
            foreach (var go in objects.ToList())
            {
                var root = go;
                while (root.transform.parent != null) root = root.transform.parent.gameObject;
                if (!root.kept) Kill(go);
            }
            prefabs.Clear();
            active = new SceneManagement.Scene { buildIndex = index, name = scenes[index].name };
            building = true;
            scenes[index].build();
            building = false;
            foreach (var go in objects.ToList()) go.Wake();
            KillDoomed();
        }

        static void KillDoomed()
        {
            foreach (var obj in doomed.ToList()) Kill(obj);
            doomed.Clear();
        }

        static void Kill(Object obj)
        {
            obj.destroyed = true;
            // Destroying a GameObject here leaves its children live and sends no OnDestroy,
            // whereas Unity destroys the children too and calls OnDestroy on each destroyed
            // behaviour.
            if (obj is GameObject go)
            {
                objects.Remove(go);
                foreach (var component in go.components) component.destroyed = true;
            }
            else if (obj is Component component) component.gameObject.components.Remove(component);
        }

        internal static void Schedule(Object owner, string name, double delay, float repeat, Action act)
        {
            timers.Add(new Timer { owner = owner, name = name, due = time + delay, repeat = repeat, act = act });
        }

        // Runs a coroutine to its next yield, and resumes it after the WaitForSeconds or the next frame.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            Schedule(owner, null, (routine.Current as WaitForSeconds)?.seconds ?? 1e-6, 0, () => Step(owner, routine));
        }

        // Calls a message such as Start or OnTriggerEnter2D by name, private ones too; an exception is logged.
        internal static void Send(Component target, string method, params object[] args)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (target.destroyed || m == null) return;
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    // A load takes effect at the end of the frame.
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return Engine.active; }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (Engine.scenes.ContainsKey(sceneBuildIndex)) Engine.pending = sceneBuildIndex;
            else Debug.LogError("Scene " + sceneBuildIndex + " is not in the build");
        }

        public static void LoadScene(string sceneName)
        {
            foreach (var scene in Engine.scenes)
            {
                if (scene.Value.name == sceneName)
                {
                    Engine.pending = scene.Key;
                    return;
                }
            }
            Debug.LogError("Scene '" + sceneName + "' is not in the build");
        }
    }
}
