/*
 * Drives the start screen by tapping named buttons and checks what the start window shows and what
 * GameDataManager stores in the global file. Play writes the given lines to the save file before
 * starting. A later Play with no lines leaves that file alone, so it restarts on what the earlier
 * run saved. Each shop list holds one StarSkins child per skin. PriceShown reads whether the price
 * tag's parent is active, and that tag is hidden once a skin is bought.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 1-12: the start screen and its shop, tapped as the player does.
/// </summary>
public class StartScreenTests : GameTest
{
    private static StarSkins Skin(ScrollRect list, int child) => list.content.GetChild(child).GetComponent<StarSkins>();

    private static bool PriceShown(ScrollRect list, int child) => Skin(list, child).m_PriceText.transform.parent.gameObject.activeSelf;

    [Fact]
    public void StartLoadsSettingsFitsCanvasAndOpensStartWindow()
    {
        Window_Start window = Play("StarCoins=20", "Shake=false", "BoughtStarSkin2=True");

        Assert.False(GameManager.m_IsShake);
        // On the default screen the canvas scales height by 1.21875, and gravity shrinks with it:
        // 1/1.21875 is about 0.8205, less 0.015 gives 0.8055, so y is about -7.90 instead of
        // -9.81.
        Assert.Equal(new Vector2(1, 1.21875f), UIRoot.Instance.m_FullScreenScale);
        Assert.Equal(-9.81f * (1 / 1.21875f - 0.015f), Physics2D.gravity.y, 3);
        Assert.Equal("Game\nTitle", window.m_TitleTxt.text);
        Assert.Equal("Start", window.m_BtnStart.text);
        // Both lists are filled, with 50 star skins and 14 trails, and the saved purchase of skin
        // 2 hides only that skin's price tag.
        Assert.Equal(50, window.m_StarSkin.content.childCount);
        Assert.Equal(14, window.m_TrailSkin.content.childCount);
        Assert.False(PriceShown(window.m_StarSkin, 2));
        Assert.True(PriceShown(window.m_StarSkin, 3));
        Assert.Equal("20", window.m_CoinCount.text);
        // The title background starts below half size and reaches full scale after one second,
        // while the star has started turning.
        Assert.True(window.m_TitleBGTrans.localScale.x < 0.5f);
        Host.Wait(1f);
        Assert.Equal(1f, window.m_TitleBGTrans.localScale.x, 2);
        Assert.NotEqual(0f, window.m_Star.localRotation.eulerAngles.z);

        // A sprite missing from the bundle ends that list's buttons there; the other list and the
        // coin count are still set up, and no button is left outside its list.
        Scene.Load(m_Save);
        // The sprites are removed after the reload but before the first frame, when the lists are
        // built. Without StarSkin7, star buttons 0 to 6 remain. Without StarTrail5, four trail
        // buttons remain, since trail sprites count from 1.
        Host.RemoveAsset("textures", "StarSkin7");
        Host.RemoveAsset("textures", "StarTrail5");
        Host.Step();
        window = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
        Assert.Equal(7, window.m_StarSkin.content.childCount);
        Assert.Equal(4, window.m_TrailSkin.content.childCount);
        Assert.Equal("20", window.m_CoinCount.text);
        Assert.DoesNotContain(Host.Objects, o => o.name.EndsWith("SkinBtn(Clone)") && o.transform.parent == null);
    }

    [Fact]
    public void StartButtonOpensLevelSelectAndRewindsStartWindow()
    {
        Window_Start window = Play();
        Host.Wait(0.3f);

        // Start is tapped after a 0.3 s wait and checked after another. By then the select window
        // is open, the start window is hidden and its star's rotation is back to 0.
        Assert.True(Host.Tap("Btn_Start"));
        Host.Wait(0.3f);

        Assert.True(Find("Window_Select(Clone)").activeSelf);
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(0f, window.m_Star.localRotation.eulerAngles.z);
    }

    [Fact]
    public void SettingButtonOpensSettings()
    {
        Play();

        Assert.True(Host.Tap("Btn_Setting"));

        Assert.True(Find("Window_Setting(Clone)").activeSelf);
    }

    [Fact]
    public void SkinShopSlidesUpAndDown()
    {
        Window_Start window = Play();
        // Tap reports false for the shop background while the shop is closed, and for Btn_Skin
        // while it is open, so only one of the two takes taps at a time.
        Assert.False(Host.Tap("Btn_SkinBg"));

        Assert.True(Host.Tap("Btn_Skin"));
        Host.Wait(1f);
        Assert.Equal(0f, window.m_SkinPanel.anchoredPosition.y, 2);
        Assert.False(Host.Tap("Btn_Skin"));

        Assert.True(Host.Tap("Btn_SkinBg"));
        Host.Wait(1f);
        // Closing slides the panel back to y = -932 and moves raycasts from the shop background
        // back to the cloud button.
        Assert.Equal(-932f, window.m_SkinPanel.anchoredPosition.y, 2);
        Assert.True(window.m_CloundBtn.raycastTarget);
        Assert.False(window.m_SkinsBg.raycastTarget);
    }

    [Fact]
    public void ShopTabsShowOneListAtATime()
    {
        Window_Start window = Play();

        Host.Tap("Btn_TrailSkin");
        Assert.True(window.m_TrailSkin.gameObject.activeSelf);
        Assert.False(window.m_StarSkin.gameObject.activeSelf);

        Host.Tap("Btn_StarSkin");
        Assert.True(window.m_StarSkin.gameObject.activeSelf);
        Assert.False(window.m_TrailSkin.gameObject.activeSelf);
    }

    [Fact]
    public void BoughtStarSkinIsSelectedAndKeptAfterRestart()
    {
        Play("BoughtStarSkin5=True");

        // A bought skin is chosen at once, with no confirm window. For star skins the button index
        // and the saved number are the same.
        Host.Tap("StarSkinBtn(Clone)", 5);

        Assert.Equal("5", Saved("StarSkin"));
        // This Play passes no lines, so the saved choice survives and the restart shows skin 5.
        Window_Start window = Play();
        Assert.Equal("StarSkin5", window.m_StarImg.sprite.name);
    }

    [Fact]
    public void BuyingStarSkinSpendsCoinsOnlyWhenConfirmedAndCovered()
    {
        Window_Start window = Play("StarCoins=10");

        Host.Tap("StarSkinBtn(Clone)", 3);
        // Skin 3 costs 9, shown in the confirm window. Cancelling saves nothing and hides the
        // window.
        Assert.Equal("9", Find("Window_CW(Clone)").GetComponent<Window_CW>().m_PriceText.text);
        Host.Tap("Btn_Cancel");
        Assert.Null(Saved("BoughtStarSkin3"));
        Assert.False(Find("Window_CW(Clone)").activeSelf);

        Host.Tap("StarSkinBtn(Clone)", 3);
        // Confirming with 10 coins spends 9 and leaves 1. It also marks skin 3 bought, selects it,
        // hides its price tag and updates the coin label.
        Host.Tap("Btn_Confirm");
        Assert.Equal("1", Saved(AppConst.KeyStarCoin));
        Assert.Equal("True", Saved("BoughtStarSkin3"));
        Assert.Equal("3", Saved("StarSkin"));
        Assert.False(PriceShown(window.m_StarSkin, 3));
        Assert.Equal("1", window.m_CoinCount.text);

        // With 1 coin left, confirming skin 4 only shows the float text; the purchase, coin count
        // and selected skin stay as they were.
        Host.Tap("StarSkinBtn(Clone)", 4);
        Host.Tap("Btn_Confirm");
        Assert.Equal("Not enough stars", UIRoot.Instance.m_FloatText.text);
        Assert.Null(Saved("BoughtStarSkin4"));
        Assert.Equal("1", Saved(AppConst.KeyStarCoin));
        Assert.Equal("3", Saved("StarSkin"));
    }

    [Fact]
    public void BuyingTrailHidesItsOwnPriceTagAndPlaysItsPreview()
    {
        Window_Start window = Play("StarCoins=40");
        Host.Tap("Btn_TrailSkin");

        // Trail buttons count from 0 but are saved from 1: button 0 saves trail 1 and costs 18,
        // taking 40 coins down to 22.
        Host.Tap("StarTrailSkinBtn(Clone)", 0);
        Host.Tap("Btn_Confirm");

        Assert.Equal("22", Saved(AppConst.KeyStarCoin));
        Assert.Equal("True", Saved("BoughtStarTrailSkin1"));
        Assert.Equal("1", Saved("StarTrailSkin"));
        Assert.False(PriceShown(window.m_TrailSkin, 0));
        Assert.True(PriceShown(window.m_TrailSkin, 1));
        // Every particle system in the new preview plays, and the first one simulates in custom
        // space relative to m_TrailTrans.
        ParticleSystem[] particles = window.m_StarTrailTrans.GetComponentsInChildren<ParticleSystem>();
        Assert.True(particles.All(particle => particle.isPlaying));
        Assert.Equal(ParticleSystemSimulationSpace.Custom, particles[0].main.simulationSpace);
        Assert.Same(window.m_TrailTrans, particles[0].main.customSimulationSpace);

        // The last button, 13, loads trail 14 as the preview.
        Host.Tap("StarTrailSkinBtn(Clone)", 13);
        Host.Tap("Btn_Confirm");
        Assert.False(PriceShown(window.m_TrailSkin, 13));
        Assert.Equal("StarTrailSkin14(Clone)", window.m_StarTrailTrans.GetChild(0).gameObject.name);
    }

    [Fact]
    public void ReselectingTheChosenTrailKeepsItsParticle()
    {
        Window_Start window = Play("BoughtStarTrailSkin2=True", "StarTrailSkin=2");
        Transform particle = window.m_StarTrailTrans.GetChild(0);
        Host.Tap("Btn_TrailSkin");

        // Button 1 is trail 2, which is already chosen, so the existing preview object is kept and
        // no second one is added.
        Host.Tap("StarTrailSkinBtn(Clone)", 1);

        Assert.Same(particle, window.m_StarTrailTrans.GetChild(0));
        Assert.Equal(1, window.m_StarTrailTrans.childCount);
    }

    [Fact]
    public void ClearingTheTrailSavesNoneAndDestroysThePreview()
    {
        Window_Start window = Play("StarTrailSkin=3");
        Assert.Equal(1, window.m_StarTrailTrans.childCount);

        // Clearing saves 0 and destroys the preview, leaving the trail holder empty.
        Host.Tap("Btn_ClearTrail");

        Assert.Equal("0", Saved("StarTrailSkin"));
        Assert.Equal(0, window.m_StarTrailTrans.childCount);
    }

    [Fact]
    public void MoreGamesAndLikeOpenTheStoreUrls()
    {
        Play();

        // Output collects what the two taps print, which includes each store link being opened.
        string output = Output(() =>
        {
            Host.Tap("Btn_OtherGame");
            Host.Tap("Btn_Like");
        });

        Assert.Contains("OpenURL " + AppConst.MoreGameUrl, output);
        Assert.Contains("OpenURL " + AppConst.LikeUrl, output);
    }

    [Fact]
    public void ShareShowsQrCapturesThenShares()
    {
        Window_Start window = Play();
        string shot = Path.Combine(m_Save, "ScreenShot.jpg");

        // The QR code shows at once, and the screenshot is written one frame later. Within 0.3 s
        // the QR is hidden and Share is called with empty title and link and the shot's path.
        Host.Tap("Btn_Share");
        Assert.True(window.m_QR.enabled);
        Assert.False(File.Exists(shot));
        Host.Step();
        Assert.True(File.Exists(shot));

        string output = Output(() => Host.Wait(0.3f));
        Assert.False(window.m_QR.enabled);
        Assert.Contains($"Share(, , {shot})", output);
    }

    [Fact]
    public void FloatTextRisesAndFadesAndLoadingRunsItsCallback()
    {
        Play();
        Text text = UIRoot.Instance.m_FloatText;

        // The float text stays opaque through its first second. By two seconds it has risen to y =
        // 200 and faded out.
        UIRoot.Instance.ShowFloat("hello");
        Host.Wait(1f);
        Assert.Equal(1f, text.color.a, 2);
        Host.Wait(1f);
        Assert.Equal(200f, text.rectTransform.anchoredPosition.y, 2);
        Assert.Equal(0f, text.color.a, 2);

        bool called = false;
        // ShowLoading dims the first loading image to alpha 0.4 and enables the second. The
        // callback runs between 0.9 s and 2.1 s, after which the second image is off and the first
        // stops taking raycasts.
        UIRoot.Instance.ShowLoading(() => called = true);
        Assert.Equal(0.4f, UIRoot.Instance.m_Loadings[0].color.a, 2);
        Assert.True(UIRoot.Instance.m_Loadings[1].enabled);
        Host.Wait(0.9f);
        Assert.False(called);
        Host.Wait(1.2f);
        Assert.True(called);
        Assert.False(UIRoot.Instance.m_Loadings[1].enabled);
        Assert.False(UIRoot.Instance.m_Loadings[0].raycastTarget);
    }

    [Fact]
    public void WiderScreenMatchesHeightAndKeepsGravity()
    {
        Play();
        UIRoot root = Find("Canvas").GetComponent<UIRoot>();
        // Reset runs with 1440 and 1920 before Init is called again on the existing canvas. Now x
        // becomes 1440/1080, about 1.3333, and y stays 1. The scaler matches height, and gravity
        // stays at -9.81 unscaled.
        Host.Reset(m_Save, 1440, 1920);

        root.Init();

        Assert.Equal(1440 / 1080f, root.m_FullScreenScale.x, 4);
        Assert.Equal(1, root.m_FullScreenScale.y);
        Assert.Equal(1, root.GetComponent<CanvasScaler>().matchWidthOrHeight);
        Assert.Equal(-9.81f, Physics2D.gravity.y);
    }
}
