using UnityEngine;

/// <summary>
/// Base of every window that WindowManager opens: Init once, then OnOpen and OnClose.
/// </summary>
public class WindowBase : MonoBehaviour
{
    public virtual void Init(WindowName windowName)
    {
    }

    public virtual void OnOpen()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnClose()
    {
        gameObject.SetActive(false);
    }
}
