/*
 * Static helpers: a screen scale fixed at 1, and two calls into a native Android Java helper
 * class, one for vibration and one for sharing. Both calls need an Android build where that Java
 * class exists.
 */
using UnityEngine;

public class MyUtility
{
    public static float ScreenScale()
    {
        return 1f;
    }


    public static void Shake(int type)
    {
        // Does nothing while GameManager.m_IsShake is false.
        if (!GameManager.m_IsShake) return;

        using (AndroidJavaClass ajc = new AndroidJavaClass("com.talletra.unitytool.UnityTool"))
        {
            ajc.CallStatic("Shake");
        }
    }

    public static void Share(string title = "", string url = "")
    {
        // Only the path of ScreenShot.jpg under persistent data is passed on; this method neither
        // writes nor checks that file.
        string screenShotPath = Application.persistentDataPath + "/ScreenShot.jpg";

        using (AndroidJavaClass ajc = new AndroidJavaClass("com.talletra.unitytool.UnityTool"))
        {
            ajc.CallStatic("Share", title, url, screenShotPath);
        }
    }
}
