using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏主界面
/// </summary>
public class Window_Start : WindowBase
{
    /// <summary>
    /// 需要在安卓上隐藏的gameObject
    /// </summary>
    public GameObject[] m_AndroidHideGos;

    /// <summary>
    /// 二维码
    /// </summary>
    public Image m_QR;
    /// <summary>
    /// 游戏名
    /// </summary>
    public Text m_TitleTxt;
    /// <summary>
    /// 开始按钮文字
    /// </summary>
    public Text m_BtnStart;

    /// <summary>
    /// 标题背景Trans
    /// </summary>
    public RectTransform m_TitleBGTrans;
    /// <summary>
    /// 圆背景Trans
    /// </summary>
    public RectTransform m_CircleBGTrans;
    /// <summary>
    /// 开始Trans
    /// </summary>
    public RectTransform m_StartTrans;

    /// <summary>
    /// 所有需要同一方法开启动画的Trans
    /// </summary>
    public RectTransform m_HorizontalTrans;

    /// <summary>
    /// 商店Panel父物体
    /// </summary>
    public RectTransform m_SkinPanel;
    /// <summary>
    /// 黑色背景
    /// </summary>
    public Image m_SkinsBg;
    /// <summary>
    /// 星星商店滑动框
    /// </summary>
    public ScrollRect m_StarSkin;
    /// <summary>
    /// 星星轨迹滑动框
    /// </summary>
    public ScrollRect m_TrailSkin;

    [Header("StarPreview")]
    /// <summary>
    /// 星星商店的按钮文字
    /// </summary>
    public Text m_BtnTxtSkin;
    /// <summary>
    /// 星星轨迹的按钮文字
    /// </summary>
    public Text m_BtnTxtTrail;
    /// <summary>
    /// 商店星星数量
    /// </summary>
    public Text m_CoinCount;
    /// <summary>
    /// 商店星星移动Trans
    /// </summary>
    public RectTransform m_StarMoveTrans;
    /// <summary>
    /// 商店里旋转星星Trans
    /// </summary>
    public RectTransform m_Star;
    /// <summary>
    /// 商店Star Image
    /// </summary>
    public Image m_StarImg;
    /// <summary>
    /// 星星轨迹光Trans
    /// </summary>
    public RectTransform m_Light;
    /// <summary>
    /// 轨迹光Image
    /// </summary>
    public Image m_LightImg;
    /// <summary>
    /// 星星轨迹特效挂载父物体
    /// </summary>
    public Transform m_StarTrailTrans;
    /// <summary>
    /// 星星轨迹Trans
    /// </summary>
    public RectTransform m_TrailTrans;
    /// <summary>
    /// 星云按钮Image
    /// </summary>
    public Image m_CloundBtn;

    /// <summary>
    /// 商店选择的星星轨迹特效
    /// </summary>
    private ParticleBase m_TrailParticle;
    /// <summary>
    /// 商店里所有Trail特效
    /// </summary>
    private ParticleBase[] m_ShopParticles;

    /// <summary>
    /// 星星旋转tween
    /// </summary>
    private Tweener m_StarTweener;
    /// <summary>
    /// 星星轨迹移动 tween
    /// </summary>
    private Tweener m_TrailTweener;
    /// <summary>
    /// 商店星星移动tween
    /// </summary>
    private Tweener m_StarMoveTweener;
    /// <summary>
    /// 光效tween
    /// </summary>
    private Sequence m_LightTweener;

    /// <summary>
    /// 开启界面tween
    /// </summary>
    private Sequence m_OpenTweener;
    /// <summary>
    /// 关闭商店tween
    /// </summary>
    private Sequence m_SkinCloseTweener;
    /// <summary>
    /// 打开商店tween
    /// </summary>
    private Sequence m_SkinOpenTweener;

    /// <summary>
    /// 商店拥有的星星数
    /// </summary>
    internal int m_StarCoinCount = 0;
    /// <summary>
    /// 星星商店选择的Skin下标
    /// </summary>
    internal int m_StarSkinIndex;
    /// <summary>
    /// 星星商店选择的星星轨迹Skin下标
    /// </summary>
    internal int m_StarTrailSkinIndex;

    /// <summary>
    /// 星星皮肤有多少个
    /// </summary>
    private const int m_StarSkinNum = 50;
    /// <summary>
    /// 星星轨迹有多少个
    /// </summary>
    private const int m_StarTrailSkinNum = 14;

    public override void Init(WindowName windowName)
    {
        base.Init(windowName);

#if UNITY_ANDROID
        for (int i = 0; i < m_AndroidHideGos.Length; i++)
        {
            m_AndroidHideGos[i].SetActive(false);
        }
#endif

        m_BtnTxtSkin.text = LanguageManager.Instance.GetLanguage(LanguageID.BtnSkin);
        m_BtnTxtTrail.text = LanguageManager.Instance.GetLanguage(LanguageID.BtnTrail);

        m_TitleTxt.text = LanguageManager.Instance.GetLanguage(LanguageID.TxtTitle).Replace("[n]", "\n");
        m_BtnStart.text = LanguageManager.Instance.GetLanguage(LanguageID.BtnStart);

        //批量开始动画
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_HorizontalTrans);
        // The layout group is switched off so it cannot snap the children back while their
        // anchored Y is being tweened.
        m_HorizontalTrans.GetComponent<HorizontalLayoutGroup>().enabled = false;
        // The From() tweens start at the given value and play toward the current layout position.
        // AutoKill is off so OnOpen can Restart the same sequence on every open, and
        // SetUpdate(true) keeps it running while Time.timeScale is zero. The title scales in at
        // 0s, the circle at 0.25s and the start button at 0.5s.
        m_OpenTweener = DOTween.Sequence().SetAutoKill(false).SetUpdate(true).Pause()
            .Insert(0, m_TitleBGTrans.DOScale(new Vector3(0f, 1f, 1f), 0.25f).From())
            .Insert(0.25f, m_CircleBGTrans.DOScale(Vector3.zero, 0.25f).From())
            .Insert(0.5f, m_StartTrans.DOScale(Vector3.zero, 0.25f).From());
        for (int i = 0; i < m_HorizontalTrans.childCount; i++)
        {
            // Children are staggered by 0.1s. For example, child 3 rises from -400 starting at
            // 0.3s and lands at 0.45s.
            m_OpenTweener.Insert(i * 0.1f, m_HorizontalTrans.GetChild(i).GetComponent<RectTransform>().DOAnchorPosY(-400f, 0.15f).From());
        }

        // The panel slides up from -932 to where it rests in the scene. The 0.2s wait comes first.
        m_SkinOpenTweener = DOTween.Sequence().SetAutoKill(false).SetUpdate(true).Pause().AppendInterval(0.2f)
            .Append(m_SkinPanel.DOAnchorPosY(-932f, 0.5f).SetEase(Ease.OutBack).From());
        // This sequence moves the panel down to -932, the same spot the open sequence starts from,
        // so the two mirror each other.
        m_SkinCloseTweener = DOTween.Sequence().SetAutoKill(false).SetUpdate(true).Pause().AppendInterval(0.2f)
            .Append(m_SkinPanel.DOAnchorPosY(-932f, 0.5f).SetEase(Ease.OutBack));

        InitSkinShop();
        InitPreViewAnim();

        m_SkinsBg.raycastTarget = false;
    }

    public override void OnOpen()
    {
        base.OnOpen();

        // Restart replays the whole intro from its From() start values.
        m_OpenTweener.Restart();

        m_StarTweener.Restart();
        m_TrailTweener.Restart();
        m_StarMoveTweener.Restart();
        m_LightTweener.Restart();

        m_CoinCount.text = m_StarCoinCount.ToString();

        // Undoes the X offset built up by the incremental trail loop.
        m_TrailTrans.anchoredPosition = Vector2.zero;
        ChangeStarTrailPreviewImg();
    }

    public override void OnClose()
    {
        base.OnClose();

        if (m_TrailParticle != null)
        {
            m_TrailParticle.Stop();
        }

        // Rewind returns each looping preview tween to its start and pauses it until the next
        // OnOpen.
        m_StarTweener.Rewind();
        m_TrailTweener.Rewind();
        m_StarMoveTweener.Rewind();
        m_LightTweener.Rewind();
    }

    /// <summary>
    /// 开始按钮
    /// </summary>
    public void Btn_Start()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        WindowManager.Instance.OpenWindow<Window_Select>(WindowName.Window_Select);
        // The start window closes itself after opening the level selection.
        OnClose();
    }

    /// <summary>
    /// 开启skin按钮
    /// </summary>
    public void Btn_Skin()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);

        // Blocks the button behind the shop until Btn_SkinBg's close animation finishes and turns
        // it back on.
        m_CloundBtn.raycastTarget = false;
        if (m_TrailParticle != null)
        {
            m_TrailParticle.Stop();
        }
        m_SkinOpenTweener.Restart();
        // OnComplete replaces any earlier callback, so repeated clicks leave only one. The trail
        // is stopped while the panel slides and is played again once the slide ends.
        m_SkinOpenTweener.OnComplete(() =>
        {
            if (m_TrailParticle != null)
            {
                m_TrailParticle.Play();
            }
        });
        // The dark background now catches clicks, which routes them to Btn_SkinBg.
        m_SkinsBg.raycastTarget = true;
    }

    /// <summary>
    /// 更多游戏按钮
    /// </summary>
    public void Btn_OtherGame()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        Application.OpenURL(AppConst.MoreGameUrl);
    }

    /// <summary>
    /// 赞按钮
    /// </summary>
    public void Btn_Like()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        Application.OpenURL(AppConst.LikeUrl);
    }
    /// <summary>
    /// 设置界面按钮
    /// </summary>
    public void Btn_Setting()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
    }
    /// <summary>
    /// 分享界面
    /// </summary>
    public void Btn_Share()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);

        m_QR.enabled = true;
        // The QR image is shown and one frame is waited so it appears in the captured screenshot.
        CoroutineManager.Instance.DelayFrame(() =>
        {
            ScreenCapture.CaptureScreenshot("ScreenShot.jpg");
            // The 0.25s delay gives the capture time to be written before the QR is hidden and
            // sharing starts.
            CoroutineManager.Instance.DelayTime(0.25f, () =>
            {
                m_QR.enabled = false;
                MyUtility.Share(string.Empty, string.Empty);
            });
        });
    }

    /// <summary>
    /// star拥有的Skin界面
    /// </summary>
    public void Btn_StarSkin()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);

        if (m_StarSkin.gameObject.activeSelf)
        {
            return;
        }
        m_TrailSkin.gameObject.SetActive(false);
        m_StarSkin.gameObject.SetActive(true);
    }
    /// <summary>
    /// star trail 拥有的Skin界面
    /// </summary>
    public void Btn_TrailSkin()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);

        if (m_TrailSkin.gameObject.activeSelf)
        {
            return;
        }
        m_StarSkin.gameObject.SetActive(false);
        m_TrailSkin.gameObject.SetActive(true);
    }

    /// <summary>
    /// Skin界面的背景按钮
    /// </summary>
    public void Btn_SkinBg()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);

        if (m_TrailParticle != null)
        {
            m_TrailParticle.Stop();
        }
        m_SkinCloseTweener.Restart();
        m_SkinCloseTweener.OnComplete(() =>
        {
            if (m_TrailParticle != null)
            {
                m_TrailParticle.Play();
            }
            m_CloundBtn.raycastTarget = true;
        });
        // The background stops catching clicks as soon as the close starts, so a second tap cannot
        // restart it.
        m_SkinsBg.raycastTarget = false;
    }
    /// <summary>
    /// 清除特效按钮
    /// </summary>
    public void ClearParticleEffect()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_click);
        // Saving "0" makes the next load treat the trail as none.
        m_StarTrailSkinIndex = 0;
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "StarTrailSkin", "0");
        if (m_TrailParticle != null)
        {
            m_TrailParticle.Stop();
            Destroy(m_TrailParticle.gameObject);
            m_TrailParticle = null;
        }
    }
    /// <summary>
    /// 初始化视图
    /// </summary>
    private void InitPreViewAnim()
    {
        m_StarMoveTweener = m_StarMoveTrans.DOAnchorPosY(-15f, 1f).SetEase(Ease.InOutQuad)
                .SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).SetUpdate(true).Pause();
        m_StarTweener = m_Star.DORotate(new Vector3(0, 0, 360), 1f, RotateMode.FastBeyond360)
            .SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetAutoKill(false).SetUpdate(true).Pause();
        // Incremental loops add 400 to X every second without end. OnOpen resets the position to
        // zero (see the line that sets anchoredPosition).
        m_TrailTweener = m_TrailTrans.DOAnchorPosX(400f, 1f)
            .SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetAutoKill(false).SetUpdate(true).Pause();
        // Scale yoyos twice at 0.8s, taking 1.6s. The fade yoyos 32 times at 0.05s, also 1.6s, and
        // the even count ends fully visible. The sequence then restarts.
        m_LightTweener = DOTween.Sequence().SetLoops(-1, LoopType.Restart).SetAutoKill(false).SetUpdate(true).Pause()
            .Insert(0, m_Light.DOScale(Vector3.one * 1f, 0.8f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo))
            .Insert(0, m_LightImg.DOFade(0f, 0.05f).SetEase(Ease.Linear).SetLoops(32, LoopType.Yoyo));
    }

    /// <summary>
    /// 初始化Skin商店
    /// </summary>
    private void InitSkinShop()
    {
        GetStarSkins();
        GetStarTrailSkin();

        SetStarSkins(m_StarSkinIndex);
        // During Init the index already equals the saved value, so this returns early and builds
        // no particle. The preview is created by ChangeStarTrailPreviewImg in OnOpen.
        SetStarTrailSkin(m_StarTrailSkinIndex);

        // Star skins are numbered from 0, so valid indices are 0 to 49.
        for (int i = 0; i < m_StarSkinNum; i++)
        {
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "StarSkinBtn");
            StarSkins starSkin = Instantiate(prefab).GetComponent<StarSkins>();
            starSkin.m_Image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "StarSkin" + i);
            starSkin.m_Image.SetNativeSize();

            // The first missing sprite ends the star buttons; the trail buttons and coin count below
            // are still set up.
            if (starSkin.m_Image.sprite == null)
            {
                Destroy(starSkin.gameObject);
                break;
            }

            if (!GameDataManager.GetSerializeData(AppConst.GameGlobalFile, "BoughtStarSkin" + i, string.Empty).ToBool())
            {
                // The price tag's parent is shown only for skins not saved as bought.
                starSkin.m_PriceText.transform.parent.gameObject.SetActive(true);
                starSkin.m_PriceText.text = "9";
            }
            else
            {
                starSkin.m_PriceText.transform.parent.gameObject.SetActive(false);
            }

            starSkin.transform.SetParent(m_StarSkin.content.transform, false);

            // A copy of i is needed because the lambda would otherwise capture the loop variable.
            int index = i;
            starSkin.m_Btn.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_click);
                if (!GameDataManager.GetSerializeData(AppConst.GameGlobalFile, "BoughtStarSkin" + index, string.Empty).ToBool())
                {
                    // A price of 9 with true marks a star skin purchase. The trail buttons pass 18
                    // and false.
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowPurchaseConfirm(index, 9, true);
                }
                else
                {
                    SetStarSkins(index);
                }
            });
        }

        // Trail skins are numbered from 1 to 14, because 0 means no trail.
        for (int i = 1; i <= m_StarTrailSkinNum; i++)
        {
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "StarTrailSkinBtn");
            StarSkins starSkin = Instantiate(prefab).GetComponent<StarSkins>();
            starSkin.m_Image.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "StarTrail" + i);

            if (starSkin.m_Image.sprite == null)
            {
                Destroy(starSkin.gameObject);
                break;
            }

            if (!GameDataManager.GetSerializeData(AppConst.GameGlobalFile, "BoughtStarTrailSkin" + i, string.Empty).ToBool())
            {
                starSkin.m_PriceText.transform.parent.gameObject.SetActive(true);
                starSkin.m_PriceText.text = "18";
            }
            else
            {
                starSkin.m_PriceText.transform.parent.gameObject.SetActive(false);
            }

            starSkin.transform.SetParent(m_TrailSkin.content.transform, false);

            int index = i;
            starSkin.m_Btn.onClick.AddListener(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_click);
                if (!GameDataManager.GetSerializeData(AppConst.GameGlobalFile, "BoughtStarTrailSkin" + index, string.Empty).ToBool())
                {
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowPurchaseConfirm(index, 18, false);
                }
                else
                {
                    SetStarTrailSkin(index);
                }
            });
        }

        m_CoinCount.text = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyStarCoin, string.Empty);
        // The coin count is parsed back from the label text it was just given.
        m_StarCoinCount = m_CoinCount.text.ToInt();
    }
    /// <summary>
    /// 获取选择的星星商店下标
    /// </summary>
    private void GetStarSkins()
    {
        m_StarSkinIndex = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, "StarSkin", string.Empty).ToInt();
    }
    /// <summary>
    /// 设置星星商店下标
    /// </summary>
    /// <param name="index"></param>
    public void SetStarSkins(int index)
    {
        m_StarSkinIndex = index;
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "StarSkin", index.ToString());
        ChangeStarSkinPreviewImg();
    }
    /// <summary>
    /// 预览星星商店图片
    /// </summary>
    private void ChangeStarSkinPreviewImg()
    {
        m_StarImg.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "StarSkin" + m_StarSkinIndex);
        m_StarImg.SetNativeSize();
    }
    /// <summary>
    /// 获取选择的星星轨迹商店下标
    /// </summary>
    private void GetStarTrailSkin()
    {
        m_StarTrailSkinIndex = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, "StarTrailSkin", string.Empty).ToInt();
    }
    /// <summary>
    /// 设置星星轨迹商店下标
    /// </summary>
    /// <param name="index"></param>
    public void SetStarTrailSkin(int index)
    {
        // Reselecting the current trail returns here, so the particle is not destroyed and
        // rebuilt.
        if (m_StarTrailSkinIndex == index)
        {
            return;
        }
        m_StarTrailSkinIndex = index;
        GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "StarTrailSkin", index.ToString());
        ChangeStarTrailPreviewImg();
    }
    /// <summary>
    /// 预览星星轨迹图片
    /// </summary>
    private void ChangeStarTrailPreviewImg()
    {
        // Index 0 means no trail, so no particle is created. Any existing one is left as it is.
        if (m_StarTrailSkinIndex == 0)
        {
            return;
        }
        // The new particle is parented before the old one is destroyed, so the trail never has a
        // frame with no instance.
        Transform particleTrans = Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "StarTrailSkin" + m_StarTrailSkinIndex)).transform;
        particleTrans.SetParent(m_StarTrailTrans, false);
        if (m_TrailParticle != null)
        {
            Destroy(m_TrailParticle.gameObject);
        }
        m_TrailParticle = particleTrans.GetComponent<ParticleBase>();
        // The particle follows m_TrailTrans, which m_TrailTweener keeps moving along X.
        m_TrailParticle.m_CustomTrans = m_TrailTrans.transform;
        m_TrailParticle.Init(ParticleType.Preview);
        m_TrailParticle.Play();
    }

    /// <summary>
    /// 刷新星星商店金币数
    /// </summary>
    /// <param name="index"></param>
    public void RefreshStarSkin(int index)
    {
        // The child order matches the order the buttons were created in InitSkinShop.
        StarSkins star = m_StarSkin.content.transform.GetChild(index).GetComponent<StarSkins>();
        star.m_PriceText.transform.parent.gameObject.SetActive(false);
        m_CoinCount.text = m_StarCoinCount.ToString();
    }
    /// <summary>
    /// 刷新星星轨迹商店金币数
    /// </summary>
    /// <param name="index"></param>
    public void RefreshTrailSkin(int index)
    {
        // Trail buttons start at trail 1, so trail i is child i - 1.
        StarSkins star = m_TrailSkin.content.transform.GetChild(index - 1).GetComponent<StarSkins>();
        star.m_PriceText.transform.parent.gameObject.SetActive(false);
        m_CoinCount.text = m_StarCoinCount.ToString();
    }
}
