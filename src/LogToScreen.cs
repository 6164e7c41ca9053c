/*
 * Mirrors every Unity log message into an on-screen IMGUI console window covering the top quarter
 * of the screen, with Clear, Close and Collapse controls. HandleLog is subscribed in Awake and
 * removed in OnDestroy, and appends each message to an in-memory list that only Clear empties.
 * OnGUI redraws the whole list on every GUI pass. A closed window opens again by itself when an
 * error or exception arrives.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogToScreen : MonoBehaviour
{
    
    /// <summary>
    /// DrawLogsList looks up the colour here for every entry, so each LogType value needs an entry;
    /// all five are present.
    /// </summary>
    private Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>() {
        { LogType.Assert, Color.white },
        { LogType.Error, Color.red },
        { LogType.Exception, Color.red },
        { LogType.Log, Color.white },
        { LogType.Warning, Color.yellow },
    };

    // Settings   设置
    static private Rect windowRect = new Rect( 0, 0, Screen.width, Screen.height / 4);	// default values
    static private readonly GUIContent clearLabel = new GUIContent("Clear", "Clear the contents of the console.");
    static private readonly GUIContent collapseLabel = new GUIContent("Collapse", "Hide repeated messages.");
    static private readonly GUIContent closeLabel = new GUIContent("Close", "Hide Consolo.");

    private List<Log> logs = new List<Log>();
    private Vector2 scrollPosition;
    private bool collapse;
    public bool m_DrawWindow = true;

    void Awake() {// 序列化时此方法无效
        Application.logMessageReceived += HandleLog; // log回调
        windowRect = new Rect(0, 0, Screen.width, Screen.height / 4); // 本想用字段直接初始化，但序列化时字段无法被初始化，所以放在这里
    }

    void OnDestroy() {
        Application.logMessageReceived -= HandleLog;
    }


    void OnGUI() {
        // These assignments change the current shared GUI skin, so other IMGUI drawn with the same
        // skin also gets the larger fonts and scrollbars.
        GUI.skin.label.fontSize = 30;
        GUI.skin.toggle.fontSize = GUI.skin.button.fontSize = 40;
        GUI.skin.verticalScrollbar.fixedHeight =   GUI.skin.horizontalScrollbar.fixedHeight = 50;
        GUI.skin.verticalScrollbarThumb.fixedWidth = GUI.skin.horizontalScrollbarThumb.fixedHeight = 50;
        GUI.skin.toggle.fixedWidth = 200;
        if (m_DrawWindow)
        {
            // Window id 1 ties the window to the same state on every frame; the returned rect is
            // kept so that the layout result carries over.
            windowRect = GUILayout.Window(1, windowRect, DrawConsoleWindow, "Console");
        }

    }

    // 创建窗口
    void DrawConsoleWindow(int windowID) {
        DrawLogsList();
        DrawToolbar();
    }

    void DrawLogsList() {
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        for (int i=0; i<logs.Count; i++) {

            Log log = logs[i];
            // Collapse hides a message only when it is identical to the message right before it,
            // so A, A, B, A is shown as A, B, A.
            if (collapse && i > 0) {
                string previousMessage = logs[i-1].message;
                if (log.message == previousMessage) {
                    continue;
                }
            }

            // 设置GUI字体颜色
            GUI.skin.label.normal.textColor = logTypeColors[log.type];


            // Only errors add their stack trace; exceptions are also red but show only the
            // message.
            if (log.type == LogType.Error)
            {
                GUILayout.Label(log.message + "\n" + log.stackTrace);
            }
            else
            {
                GUILayout.Label(log.message);
            }

        }

        GUILayout.EndScrollView();
    }

    void DrawToolbar() {
        GUILayout.BeginHorizontal();

        if (GUILayout.Button(clearLabel)) {
            logs.Clear();
        }
        if (GUILayout.Button(closeLabel))
        {
            // Closing only hides the window; messages keep collecting, and the next error or
            // exception shows it again.
            m_DrawWindow = false;
        }

        collapse = GUILayout.Toggle(collapse, collapseLabel);

        GUILayout.EndHorizontal();
    }


    void HandleLog(string message, string stackTrace, LogType type) {
        if (!m_DrawWindow)
        {
            // While hidden, the window reopens only for errors or exceptions; while shown, the
            // flag is left as it is.
            m_DrawWindow = type == LogType.Exception || type == LogType.Error;
        }
        logs.Add(new Log() {
            message = message,
            stackTrace = stackTrace,
            type = type,
        });
    }

    private struct Log {
        public string message;
        public string stackTrace;
        public LogType type;
    }
}
