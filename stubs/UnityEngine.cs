// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members the game's scripts call, plus Engine, the host side that plays the engine's frame loop.
// Transforms carry positions through their parents (no rotation or scale is composed); sound,
// vibration and the store have no device here and write what they would do to the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

// These two namespaces hold one type each only so that the scripts' using directives compile.
namespace UnityEngine.Events { public delegate void UnityAction(); }
namespace UnityEngine.EventSystems { public class EventSystem : UnityEngine.MonoBehaviour { } }

namespace UnityEngine
{
    /// <summary>The host: holds the scene's objects and runs frames as the engine would.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Routine> routines = new List<Routine>();
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static int frame;
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Routine { public IEnumerator it; public float wait; public int frame; }

        /// <summary>Starts afresh: no objects, coroutines, tweens, log, saved prefs; time scale 1.</summary>
        public static void Reset()
        {
            objects.Clear(); routines.Clear(); pressed.Clear(); down.Clear();
            DG.Tweening.DOTween.Clear();
            Debug.Lines.Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            SceneManager.active = default;
        }

        /// <summary>The player presses a key; GetKeyDown sees it in the next frame only.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>Runs frames of dt seconds (scaled by Time.timeScale) until seconds have passed.</summary>
        public static void Run(float seconds, float dt = 0.05f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        public static void Frame(float dt)
        {
            frame++;
            down = pressed; pressed = new HashSet<KeyCode>();
            Time.deltaTime = dt * Time.timeScale;
            var live = Behaviours();
            foreach (var b in live.Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (var b in live) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (r.frame == frame || (r.wait -= Time.deltaTime) > 1e-4f) continue;
                Step(r);
            }
            DG.Tweening.DOTween.Step(Time.deltaTime);
            foreach (var b in Behaviours().Where(b => b.GetComponent<Camera>() != null)) Call(b, "OnPreRender");
            GUI.Labels.Clear();
            // OnGUI is called once per frame here, while Unity calls it once for each GUI event,
            // often several times a frame.
            foreach (var b in Behaviours()) Call(b, "OnGUI");
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Calls a script's method by name, of any access, as the engine's messages do.</summary>
        internal static object Call(object target, string name, params object[] args)
        {
            var m = target.GetType().GetMethod(name, Flags);
            return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        /// <summary>Runs a coroutine to its first yield now, then resumes it from later frames.</summary>
        internal static void Start(IEnumerator it) => Step(new Routine { it = it });

        static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.it.MoveNext()) return;
            r.wait = r.it.Current is WaitForSeconds w ? w.seconds : 0;
            r.frame = frame;
            routines.Add(r);
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static T FindObjectOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(string methodName, object value = null) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Start(routine);
            return new Coroutine();
        }

        /// <summary>Nothing here is scheduled with Invoke, so there is nothing to cancel.</summary>
        public void CancelInvoke(string methodName) { }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>As the inspector does, public array fields start empty rather than null.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Nothing runs on the new script here, unlike Unity, which calls its Awake and
            // OnEnable during AddComponent. In this stub the first call the script gets is Start,
            // on the next Frame.
            var c = new T { gameObject = this };
            foreach (var f in typeof(T).GetFields().Where(f => f.FieldType.IsArray && f.GetValue(c) == null))
                f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            // A method that no script has is skipped in silence, unlike Unity's SendMessage, which
            // by default logs an error when nothing receives it.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform p)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = world;
        }

        /// <summary>Walks the children by index, live, as the engine does.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < childCount; i++) yield return GetChild(i);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            // Angles come out as -90 to 90 for x and -180 to 180 for y, while Unity's eulerAngles
            // reads back in 0 to 360.
            eulerAngles = new Vector3(-(float)(Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI),
                (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject other) { gameObject = other; }
    }

    public class Camera : Component { public float orthographicSize; }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Component { public LightShadows shadows = LightShadows.Soft; }

    public class LineRenderer : Component
    {
        public float startWidth, endWidth;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class Animator : Component
    {
        /// <summary>The state last played; the stand-in has no animation to run.</summary>
        public string CurrentState { get; private set; }
        public void Play(string stateName) => CurrentState = stateName;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it goes false when the clip ends or
        /// the source stops.
        /// </summary>
        public void Play() => isPlaying = true;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("[sound] " + clip?.name + " at " + position);
    }

    public enum KeyCode { A = 97 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("[vibrate]");
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Debug
    {
        /// <summary>Every line logged, in order, for the host to read back.</summary>
        public static readonly List<string> Lines = new List<string>();

        public static void Log(object message)
        {
            Lines.Add(message.ToString());
            Console.WriteLine(message);
        }

        /// <summary>
        /// Unity logs an error as its own log type with the message as given; here it is an
        /// ordinary line with an Error: prefix.
        /// </summary>
        public static void LogError(object message) => Log("Error: " + message);
    }

    public static class GUI
    {
        public static Color color = Color.white;
        /// <summary>The labels drawn in the last frame's OnGUI, each with the colour it had.</summary>
        public static readonly List<(Rect rect, string text, Color color)> Labels = new List<(Rect, string, Color)>();
        public static void Label(Rect position, string text) => Labels.Add((position, text, color));
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        /// <summary>The prefs live in memory for the run; there is no disk to write them to.</summary>
        public static void Save() { }
        public static void DeleteAll() => ints.Clear();
    }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        internal static Scene active;
        public static Scene GetActiveScene() => active;

        /// <summary>The last scene's objects go; with no scene files here, the host builds the new one's.</summary>
        public static void LoadScene(string sceneName)
        {
            // The objects go at once, unlike Unity, which finishes the load in the next frame.
            // Coroutines keep running here, while Unity stops those of destroyed scripts.
            Engine.objects.Clear();
            active = new Scene { name = sceneName };
            Debug.Log("[scene] " + sceneName);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component { public Color color = Color.white; }

    public class Image : Graphic { public float fillAmount = 1; }

    public class Text : Graphic { public string text = ""; }
}
