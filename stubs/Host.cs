// Host-only hooks of the Unity stand-in, for example/ and tests/ alone: they play the Unity
// player's part (scene building, prefabs, bundles, the player loop and the player's taps).
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameLength = 1f / 60f;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, AssetBundle> s_Bundles = new Dictionary<string, AssetBundle>();
        internal static readonly List<string> s_GuiClicks = new List<string>();
        internal static List<string> s_GuiFrame = new List<string>();
        private static readonly List<MonoBehaviour> s_PendingAwake = new List<MonoBehaviour>();
        private static int s_Building;
        private static int s_Frame;

        /// <summary>
        /// What IMGUI laid out in the last frame, a line a control.
        /// </summary>
        public static IReadOnlyList<string> GuiLines { get; private set; } = new List<string>();

        /// <summary>
        /// The scene's objects in the order they were made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => s_Objects;

        /// <summary>
        /// Empties the scene and sets the device: screen size and the folder of persistentDataPath.
        /// </summary>
        public static void Reset(string persistentDataPath, int width, int height)
        {
            foreach (GameObject go in s_Objects.ToList())
            {
                go.Forget();
            }
            s_Coroutines.Clear();
            DG.Tweening.DOTween.Clear();
            Time.s_Realtime = 0;
            s_Frame = 0;
            Physics2D.gravity = new Vector2(0, -9.81f);
            Application.ClearLogHandlers();
            Application.persistentDataPath = persistentDataPath;
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>
        /// Runs a build of objects; their behaviours get Awake once the whole build is done.
        /// </summary>
        public static GameObject Build(Func<GameObject> build)
        {
            s_Building++;
            GameObject root = build();
            if (--s_Building == 0)
            {
                List<MonoBehaviour> pending = s_PendingAwake.ToList();
                s_PendingAwake.Clear();
                pending.ForEach(behaviour => Send(behaviour, "Awake"));
            }
            return root;
        }

        /// <summary>
        /// A prefab out of the scene; Instantiate calls the build for a fresh copy.
        /// </summary>
        public static GameObject Prefab(string name, Func<GameObject> build)
        {
            GameObject prefab = new GameObject(name) { m_Build = build };
            s_Objects.Remove(prefab);
            return prefab;
        }

        /// <summary>
        /// Sets what the bundle file holds; a bundle the game already loaded reads the new assets.
        /// </summary>
        public static void RegisterBundle(string fileName, Dictionary<string, Object> assets)
        {
            AssetBundle bundle = s_Bundles.GetValueOrDefault(fileName) ?? (s_Bundles[fileName] = new AssetBundle { name = fileName });
            bundle.m_Assets = assets;
        }

        public static void RemoveAsset(string fileName, string assetName) => s_Bundles[fileName].m_Assets.Remove(assetName);

        /// <summary>
        /// Clicks the Button of the index-th active object of that name, unless its graphic takes
        /// no raycasts. False when nothing was clicked.
        /// </summary>
        public static bool Tap(string name, int index = 0)
        {
            GameObject go = s_Objects.Where(o => o.name == name && o.activeInHierarchy).ElementAtOrDefault(index);
            Graphic graphic = go?.GetComponent<Graphic>();
            Button button = go?.GetComponent<Button>();
            if (button == null || graphic != null && !graphic.raycastTarget)
            {
                return false;
            }
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        /// <summary>
        /// Clicks the IMGUI button or toggle of that label in the next frame, which it runs. False
        /// when no such control was laid out.
        /// </summary>
        public static bool Gui(string label)
        {
            s_GuiClicks.Add(label);
            Step();
            bool clicked = !s_GuiClicks.Contains(label);
            s_GuiClicks.Clear();
            return clicked;
        }

        public static void Wait(float seconds)
        {
            for (int i = (int) Math.Round(seconds / FrameLength); i > 0; i--)
            {
                Step();
            }
        }

        /// <summary>
        /// One frame: Start, Update, coroutines, tweens, then OnGUI.
        /// </summary>
        public static void Step(float seconds = FrameLength)
        {
            s_Frame++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.s_Realtime += seconds;
            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.m_Started)
                {
                    behaviour.m_Started = true;
                    Send(behaviour, "Start");
                }
            }
            Live().ForEach(behaviour => Send(behaviour, "Update"));
            ResumeAll();
            DG.Tweening.DOTween.Update();
            s_GuiFrame = new List<string>();
            Live().ForEach(behaviour => Send(behaviour, "OnGUI"));
            GuiLines = s_GuiFrame;
        }

        internal static void Awake(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                if (s_Building > 0)
                {
                    s_PendingAwake.Add(behaviour);
                }
                else
                {
                    Send(behaviour, "Awake");
                }
            }
        }

        internal static void Resume(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.m_Routine.MoveNext())
                {
                    s_Coroutines.Remove(coroutine);
                    return;
                }
            }
            catch (Exception e)
            {
                s_Coroutines.Remove(coroutine);
                Debug.LogException(e);
                return;
            }
            coroutine.m_Frame = s_Frame;
            coroutine.m_Until = coroutine.m_Routine.Current is WaitForSecondsRealtime wait ? Time.s_Realtime + wait.m_Seconds : 0;
        }

        /// <summary>
        /// Resumes, after Update, each routine that waited for a later frame or for its real seconds.
        /// </summary>
        private static void ResumeAll()
        {
            foreach (Coroutine coroutine in s_Coroutines.ToList())
            {
                GameObject owner = coroutine.m_Owner.gameObject;
                if (owner.m_Destroyed || !owner.activeInHierarchy)
                {
                    s_Coroutines.Remove(coroutine);
                }
                else if (s_Frame > coroutine.m_Frame && Time.s_Realtime >= coroutine.m_Until)
                {
                    Resume(coroutine);
                }
            }
        }

        private static List<MonoBehaviour> Live() => s_Objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.m_Components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        /// <summary>
        /// Calls a message method by name, as Unity does; what it throws is logged as an exception.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string message)
        {
            if (behaviour.gameObject.m_Destroyed || !behaviour.enabled && message != "Awake")
            {
                return;
            }
            MethodInfo method = null;
            for (Type type = behaviour.GetType(); method == null && type != null; type = type.BaseType)
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
