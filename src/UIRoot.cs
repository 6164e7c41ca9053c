/*
 * Adapts the UI canvas to the device aspect ratio and offers two overlays: a floating message and
 * a loading spinner. Init must run first. It publishes Instance, lets SetShrink choose the
 * CanvasScaler match axis and derive the full-screen size and scale, and applies them to the
 * listed RectTransforms. It also builds the tweens that ShowFloat and ShowLoading restart later.
 * m_Loadings[0] is the dimming backdrop and m_Loadings[1] the spinning icon.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIRoot : MonoBehaviour
{
    public RectTransform[] m_FullScreenTrans;
    public RectTransform[] m_FullScreenScaleTrans;
    public RectTransform[] m_WindowPanels;
    public Image[] m_Loadings;
    public Text m_FloatText;
    public static UIRoot Instance { get; private set; }

    //全屏Vector2
    public Vector2 m_FullScreenScale { get; private set; }
    public Vector2 m_FullScreenSize { get; private set; }

    //屏幕尺寸
    public Vector2 m_RealScreenSize { get; private set; }

    public float m_AdScale { get; private set; }

    //力的大小
    public float m_PowerScale { get; private set; }

    private Sequence m_FloatTweener;
    private Tweener m_LoadIconTweener;

    public void Init()
    {
        Instance = this;
        SetShrink();
        for (int i = 0; i < m_FullScreenTrans.Length; i++)
        {
            m_FullScreenTrans[i].sizeDelta = m_FullScreenSize;
        }

        for (int i = 0; i < m_FullScreenScaleTrans.Length; i++)
        {
            m_FullScreenScaleTrans[i].localScale = m_FullScreenScale;
        }

        m_FloatTweener = DOTween.Sequence()
            .Append(m_FloatText.rectTransform.DOAnchorPosY(200, 2f))
            .Insert(1, m_FloatText.DOFade(0f, 1f))
            .SetAutoKill(false);
        // Completing at once jumps to the end state, which leaves the text raised and transparent
        // until ShowFloat restarts the sequence.
        m_FloatTweener.Complete();

        // Built paused with auto-kill off, so ShowLoading can restart it any number of times.
        m_LoadIconTweener = m_Loadings[1].rectTransform
            .DORotate(new Vector3(0, 0, -360), 1f, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear)
            .SetAutoKill(false).Pause();
    }


    /// <summary>
    /// 设置缩放
    /// </summary>
    private void SetShrink()
    {
        m_PowerScale = 1;//默认为一
        m_RealScreenSize = new Vector2(Screen.width, Screen.height);
        float screenAspectRatio;
        //获得屏幕比例
        if (Screen.orientation == ScreenOrientation.LandscapeLeft ||
            Screen.orientation == ScreenOrientation.LandscapeRight)
        {
            screenAspectRatio = Screen.width / (float) Screen.height;
        }
        else
        {
            screenAspectRatio = Screen.height / (float) Screen.width;
        }

        //获得画布缩放参数
        var canvasScaler = GetComponent<CanvasScaler>();

        //由0-1判断参考长或宽哪个能铺满实际屏幕
        //获取屏幕与参考屏的比例 在与它们的参考比例相乘，以最大比例为主
        float heightScale = m_RealScreenSize.y / canvasScaler.referenceResolution.y;
        // Each ratio is real pixels over reference pixels on one axis; the axis that grew less
        // decides the match.
        float widthScale = m_RealScreenSize.x / canvasScaler.referenceResolution.x;

        //如果真实高/参照  大于 真实宽度/参照，说明需要根据高度做matchWidthOrHeight，则要以宽为主填满所有屏幕
        if (heightScale > widthScale)
        {
            // With a 1080x1920 reference on a 1080x2340 screen: heightScale is 1.21875 and
            // widthScale is 1, so width is matched, y = 2340/1920 = 1.21875, and the full-screen
            // size becomes 1080x2340.
            canvasScaler.matchWidthOrHeight = 0;
            float y = m_RealScreenSize.y / (canvasScaler.referenceResolution.y * widthScale);
            m_AdScale = widthScale;
            m_FullScreenScale = new Vector2(1, y);
            m_FullScreenSize = new Vector2(canvasScaler.referenceResolution.x,
                y * canvasScaler.referenceResolution.y);
            // Taller screens give a smaller power scale, 1/1.21875 ≈ 0.82 above, and gravity is
            // multiplied by 0.82 - 0.015 = 0.805; because the current global gravity is
            // multiplied, each run scales it again.
            m_PowerScale = 1f / y;
            //体力大小重新设置
            Physics2D.gravity *= m_PowerScale - 0.015f;
        }
        else
        {
            // Screens that are wider than the reference match height instead; m_PowerScale stays 1
            // and gravity is not changed.
            canvasScaler.matchWidthOrHeight = 1;
            float x = m_RealScreenSize.x / (canvasScaler.referenceResolution.x * heightScale);
            m_AdScale = heightScale;
            m_FullScreenScale = new Vector2(x, 1);
            m_FullScreenSize = new Vector2(x * canvasScaler.referenceResolution.x,
                canvasScaler.referenceResolution.y);
        }
    }

    public void ShowFloat(string txt)
    {
        m_FloatText.text = txt;
        // Restart replays the rise and fade from the beginning, so a new message cuts off one that
        // is still showing.
        m_FloatTweener.Restart();
    }

    public void ShowLoading(System.Action callBack)
    {
        // The backdrop dims the screen and, with raycastTarget on, blocks clicks underneath until
        // HideLoading runs.
        m_Loadings[0].color = new Color(0, 0, 0, 0.4f);
        m_Loadings[1].enabled = true;
        m_Loadings[0].raycastTarget = true;
        // The int overload of Random.Range excludes its upper bound, so the icon makes one or two
        // full 1-second turns.
        m_LoadIconTweener.SetLoops(Random.Range(1, 3), LoopType.Restart);
        // onComplete is replaced on each call, so only the latest callBack runs, and it runs
        // before the overlay is hidden.
        m_LoadIconTweener.onComplete = () =>
        {
            callBack();
            HideLoading();
        };
        m_LoadIconTweener.Restart();
    }

    public void HideLoading()
    {
        m_Loadings[1].enabled = false;
        m_Loadings[0].color = Color.clear;
        m_Loadings[0].raycastTarget = false;
    }
}
