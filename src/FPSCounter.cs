/*
 * Shows the frame rate as large green IMGUI text, recomputing it about every 0.1 seconds from the
 * frames counted against real time, so Time.timeScale does not affect it.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    private float m_LastUpdateShowTime = 0; //上次更新帧率的时间;
    private int m_FrameUpdate = 0; //处理的帧数;
    private int m_FPS = 0;
    private float m_UpdateShowDeltaTime = 0.1f; //更新帧率的时间间隔;

    private void Update()
    {
        m_FrameUpdate++;
        if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
        {
            // Frames divided by elapsed real seconds, truncated by the int cast: 6 frames in 0.1 s
            // gives 60.
            m_FPS = (int) (m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime));
            m_FrameUpdate = 0;
            m_LastUpdateShowTime = Time.realtimeSinceStartup;
        }
    }

    private void OnGUI()
    {
        GUILayout.BeginVertical();
        GUIStyle style = new GUIStyle();
        style.fontSize = 40;
        style.normal.textColor = Color.green;
        GUILayout.Label(m_FPS.ToString(), style);
        GUILayout.EndVertical();
    }
}
