using UnityEngine;

/// <summary>
/// The scene's root object: loads the settings, sets up the managers and the canvas, and opens the
/// start screen.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Whether MyUtility.Shake vibrates; on until the setting is saved as false.
    /// </summary>
    public static bool m_IsShake;

    public UIRoot m_UIRoot;

    private void Start()
    {
        m_IsShake = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, "true").ToBool();
        GetComponent<CoroutineManager>().Init();
        GetComponent<SoundManager>().Init();
        GetComponent<WindowManager>().Init();
        m_UIRoot.Init();
        WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
    }
}
