// Stand-in for the Unity engine (UnityEngine): the object tree, components and behaviours,
// coroutines, time, screen, logging and assets, with Unity's names for only what the game calls.
// Host (Host.cs) drives it; nothing is drawn.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3,
        LandscapeRight = 4
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    /// <summary>
    /// Object has no == or bool operator here, so a destroyed object still tests as non-null,
    /// unlike Unity, where a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        public string name { get; set; }
        internal bool m_Destroyed;

        /// <summary>
        /// Only a GameObject made by Host.Prefab can be copied here. Any other Object fails on the
        /// cast or on the missing build, whereas Unity clones any Object, including scene objects
        /// and components.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject prefab = (GameObject) (Object) original;
            GameObject copy = Host.Build(prefab.m_Build);
            copy.name = prefab.name + "(Clone)";
            return (T) (Object) copy;
        }

        /// <summary>
        /// Removes the object, its children and their behaviours from the scene at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed here, and no OnDestroy is sent. Unity also
            // destroys components and finishes the removal after the current frame's Update.
            GameObject go = (GameObject) obj;
            go.transform.SetParent(null);
            go.Forget();
        }
    }

    public class GameObject : Object
    {
        internal Func<GameObject> m_Build;
        internal readonly List<Component> m_Components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            activeSelf = true;
            Host.s_Objects.Add(this);
            // RectTransform is the only listed type honoured, and the rest are ignored; Unity adds
            // a component of each type given.
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            Attach(component);
            Host.Awake(component);
            return component;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This object's and its active children's components, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform trans, List<T> found)
        {
            if (!trans.gameObject.activeSelf)
            {
                return;
            }
            found.AddRange(trans.gameObject.m_Components.OfType<T>());
            foreach (Transform child in trans.m_Children)
            {
                Collect(child, found);
            }
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            m_Components.Add(component);
        }

        internal void Forget()
        {
            m_Destroyed = true;
            Host.s_Objects.Remove(this);
            foreach (Transform child in transform.m_Children)
            {
                child.gameObject.Forget();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => m_Children.Count;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Transform GetChild(int index) => m_Children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Quaternion world = rotation;
            parent?.m_Children.Remove(this);
            parent = newParent;
            newParent?.m_Children.Add(this);
            // Only the world rotation is kept and localScale is left as it is, while Unity also
            // keeps the world position and scale.
            if (worldPositionStays)
            {
                rotation = world;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Coroutine
    {
        internal IEnumerator m_Routine;
        internal MonoBehaviour m_Owner;
        internal int m_Frame;
        /// <summary>
        /// Real time at which a WaitForSecondsRealtime yield ends. Any other yielded value,
        /// including a nested IEnumerator or Coroutine, waits only for the next frame, whereas
        /// Unity first runs a yielded routine to its end.
        /// </summary>
        internal double m_Until;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;

        /// <summary>
        /// Runs the routine up to its first yield now; the player loop resumes it later.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { m_Routine = routine, m_Owner = this };
            Host.s_Coroutines.Add(coroutine);
            Host.Resume(coroutine);
            return coroutine;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float m_Seconds;

        public WaitForSecondsRealtime(float time) => m_Seconds = time;
    }

    public static class Time
    {
        internal static double s_Realtime;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup => (float) s_Realtime;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
        /// <summary>
        /// Setting this leaves width and height unchanged; on a device Unity swaps them when the
        /// screen turns.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath { get; internal set; } = "save";
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void OpenURL(string url) => Console.WriteLine("[Application] OpenURL " + url);

        internal static void Raise(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);

        internal static void ClearLogHandlers() => logMessageReceived = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, Environment.StackTrace, LogType.Log);
        public static void LogWarning(object message) => Write(message, Environment.StackTrace, LogType.Warning);
        public static void LogError(object message) => Write(message, Environment.StackTrace, LogType.Error);

        public static void LogException(Exception exception) =>
            Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);

        private static void Write(object message, string stackTrace, LogType type)
        {
            Console.WriteLine($"[{type}] {message}");
            Application.Raise(message?.ToString(), stackTrace ?? string.Empty, type);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class Sprite : Object
    {
        public Rect rect { get; }

        /// <summary>
        /// Host only: a blank sprite of the given size.
        /// </summary>
        public Sprite(string name, float width, float height)
        {
            this.name = name;
            rect = new Rect(0, 0, width, height);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Host only: a silent clip.
        /// </summary>
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[AudioSource] PlayOneShot " + clip?.name);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.txt beside the program; null when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // The file is always read as a TextAsset, so asking for another asset type throws on
            // the cast instead of giving null as Unity does.
            return File.Exists(file) ? (T) (Object) new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public class AssetBundle : Object
    {
        internal Dictionary<string, Object> m_Assets;

        /// <summary>
        /// The bundle the host registered under this file name, or null.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) => Host.s_Bundles.GetValueOrDefault(Path.GetFileName(path));

        public T LoadAsset<T>(string name) where T : Object => m_Assets.GetValueOrDefault(name) as T;
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Writes an empty placeholder file; a relative name goes into persistentDataPath.
        /// </summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, Array.Empty<byte>());
            Console.WriteLine("[ScreenCapture] CaptureScreenshot " + path);
        }
    }

    public class AndroidJavaClass : IDisposable
    {
        private readonly string m_ClassName;

        public AndroidJavaClass(string className) => m_ClassName = className;

        public void CallStatic(string methodName, params object[] args) =>
            Console.WriteLine($"[Android] {m_ClassName}.{methodName}({string.Join(", ", args)})");

        public void Dispose()
        {
        }
    }

    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    /// <summary>
    /// Keeps its modules' settings and whether it plays; no particle is simulated.
    /// </summary>
    public class ParticleSystem : Component
    {
        private ParticleSystemSimulationSpace m_Space;
        private Transform m_CustomSpace;
        /// <summary>
        /// Stored only: nothing starts playing on Awake, so isPlaying stays false until Play, while
        /// Unity starts a system set to playOnAwake by itself.
        /// </summary>
        private bool m_PlayOnAwake;
        private MinMaxCurve m_RateOverTime;
        private MinMaxCurve m_RateOverDistance;
        private bool m_TrailsEnabled;
        private bool m_TrailsWorldSpace;

        public bool isPlaying { get; private set; }
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public TrailModule trails => new TrailModule(this);

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) => m_System = system;

            public ParticleSystemSimulationSpace simulationSpace { get => m_System.m_Space; set => m_System.m_Space = value; }
            public Transform customSimulationSpace { get => m_System.m_CustomSpace; set => m_System.m_CustomSpace = value; }
            public bool playOnAwake { get => m_System.m_PlayOnAwake; set => m_System.m_PlayOnAwake = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) => m_System = system;

            public MinMaxCurve rateOverTime { get => m_System.m_RateOverTime; set => m_System.m_RateOverTime = value; }
            public MinMaxCurve rateOverDistance { get => m_System.m_RateOverDistance; set => m_System.m_RateOverDistance = value; }
        }

        public struct TrailModule
        {
            private readonly ParticleSystem m_System;

            internal TrailModule(ParticleSystem system) => m_System = system;

            public bool enabled { get => m_System.m_TrailsEnabled; set => m_System.m_TrailsEnabled = value; }
            public bool worldSpace { get => m_System.m_TrailsWorldSpace; set => m_System.m_TrailsWorldSpace = value; }
        }
    }
}
