/*
 * Draws a Shot button that saves a PNG named by the current time-of-day ticks, one frame later.
 * The component disables itself for 0.1 s first, so the button is not drawn when the capture runs.
 */
using System;
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
    
    private void OnGUI()
    {
        if (GUILayout.Button("Shot"))
        {
            enabled = false;	
            CoroutineManager.Instance.DelayFrame(()=>
            {
                ScreenCapture.CaptureScreenshot(DateTime.Now.TimeOfDay.Ticks + ".png");
            });
            CoroutineManager.Instance.DelayTime(0.1f, () =>
            {
                enabled = true;
            });
        }
    }
}
