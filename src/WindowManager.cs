using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes each window from its prefab the first time it opens and keeps it for the next time.
/// </summary>
public class WindowManager : MonoBehaviour
{
    public static WindowManager Instance { get; private set; }

    private readonly Dictionary<WindowName, WindowBase> m_Windows = new Dictionary<WindowName, WindowBase>();

    public void Init()
    {
        Instance = this;
    }

    public T OpenWindow<T>(WindowName windowName) where T : WindowBase
    {
        T window = GetWindow<T>(windowName);
        if (window == null)
        {
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, windowName.ToString());
            window = Instantiate(prefab).GetComponent<T>();
            window.transform.SetParent(UIRoot.Instance.m_WindowPanels[0], false);
            window.Init(windowName);
            m_Windows.Add(windowName, window);
        }

        window.OnOpen();
        return window;
    }

    /// <summary>
    /// The window made before under that name, or null.
    /// </summary>
    public T GetWindow<T>(WindowName windowName) where T : WindowBase
    {
        WindowBase window;
        m_Windows.TryGetValue(windowName, out window);
        return window as T;
    }
}
