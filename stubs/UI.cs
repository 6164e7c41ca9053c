// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and immediate-mode GUI
// (GUI, GUILayout): components keep their state, IMGUI keeps each frame's layout as text lines
// (Host.GuiLines) and answers clicks the host queued (Host.Gui). Nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in m_Listeners.ToList())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform) transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = sprite.rect.size;
            }
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Lays the active children of an enabled horizontal group side by side by their widths,
        /// centred on the group.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            HorizontalLayoutGroup group = layoutRoot.GetComponent<HorizontalLayoutGroup>();
            if (group == null || !group.enabled)
            {
                return;
            }
            // Only this root's own group is laid out, with no spacing, padding or nested groups.
            // Unity also rebuilds nested layout groups and places children by the group's
            // childAlignment, upper left by default.
            List<RectTransform> children = Enumerable.Range(0, layoutRoot.childCount).Select(i => layoutRoot.GetChild(i) as RectTransform)
                .Where(child => child.gameObject.activeSelf).ToList();
            float x = -children.Sum(child => child.sizeDelta.x) / 2;
            foreach (RectTransform child in children)
            {
                child.anchoredPosition = new Vector2(x + child.sizeDelta.x / 2, 0);
                x += child.sizeDelta.x;
            }
        }
    }
}

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.white;
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public int fontSize { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
    }

    public class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbarThumb { get; set; } = new GUIStyle();
        public GUIStyle horizontalScrollbarThumb { get; set; } = new GUIStyle();
    }

    public class GUIContent
    {
        public GUIContent(string text, string tooltip) => this.text = text;

        public string text { get; set; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; } = new GUISkin();
    }

    public static class GUILayout
    {
        public static void Label(string text) => Label(text, GUI.skin.label);

        public static void Label(string text, GUIStyle style) => Host.s_GuiFrame.Add($"label {style.normal.textColor}: {text}");

        public static bool Button(string text)
        {
            Host.s_GuiFrame.Add("button: " + text);
            return Host.s_GuiClicks.Remove(text);
        }

        public static bool Button(GUIContent content) => Button(content.text);

        public static bool Toggle(bool value, GUIContent content)
        {
            Host.s_GuiFrame.Add($"toggle {(value ? "on" : "off")}: {content.text}");
            return Host.s_GuiClicks.Remove(content.text) ? !value : value;
        }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text)
        {
            Host.s_GuiFrame.Add("window: " + text);
            // The window body runs at once, inside the caller's OnGUI, while Unity calls window
            // functions after OnGUI has finished.
            func(id);
            return screenRect;
        }

        /// <summary>
        /// The position comes back unchanged, so content never scrolls, unlike Unity, which returns
        /// the position after the user drags.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;

        public static void EndScrollView()
        {
        }

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical()
        {
        }

        public static void EndVertical()
        {
        }
    }
}
