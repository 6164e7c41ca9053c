// Stands in for what the Unity editor saves: the start scene and the prefabs and textures of the
// asset bundles, built in code with every field set and every button wired as in the editor.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scene
{
    /// <summary>
    /// Empties the world, registers the bundles and loads the scene on a 1080x2340 portrait
    /// phone whose persistentDataPath is saveFolder. GameManager starts on the first frame.
    /// </summary>
    public static void Load(string saveFolder)
    {
        Host.Reset(saveFolder, 1080, 2340);
        // The keys must equal the WindowName member names, because WindowManager.OpenWindow loads
        // the prefab named windowName.ToString() from the prefabs bundle; a mismatched key leaves
        // that window unopenable.
        Dictionary<string, Object> prefabs = new Dictionary<string, Object>
        {
            ["Window_Start"] = Host.Prefab("Window_Start", WindowStart),
            ["Window_Select"] = Host.Prefab("Window_Select", () => Add<Window_Select>("Window_Select", null).gameObject),
            ["Window_Setting"] = Host.Prefab("Window_Setting", () => Add<Window_Setting>("Window_Setting", null).gameObject),
            ["Window_CW"] = Host.Prefab("Window_CW", WindowCW),
            ["StarSkinBtn"] = Host.Prefab("StarSkinBtn", () => SkinButton("StarSkinBtn")),
            ["StarTrailSkinBtn"] = Host.Prefab("StarTrailSkinBtn", () => SkinButton("StarTrailSkinBtn")),
        };
        Dictionary<string, Object> textures = new Dictionary<string, Object>();
        // Star skin sprites are numbered from zero, StarSkin0 to StarSkin49; trail prefabs and
        // sprites below run from 1 to 14.
        for (int i = 0; i < 50; i++)
        {
            textures["StarSkin" + i] = new Sprite("StarSkin" + i, 120, 120);
        }
        for (int i = 1; i <= 14; i++)
        {
            // The copy is needed because a for loop shares one variable across iterations: each
            // factory captures its own index, whereas capturing i would give every factory its
            // final value, 15.
            int index = i;
            prefabs["StarTrailSkin" + i] = Host.Prefab("StarTrailSkin" + i, () => Trail(index));
            textures["StarTrail" + i] = new Sprite("StarTrail" + i, 120, 120);
        }
        // The bundle names match the AssetBundleNames members, whose ToString is the file name
        // AssetBundleManager loads.
        Host.RegisterBundle("prefabs", prefabs);
        Host.RegisterBundle("textures", textures);
        Host.Build(Objects);
    }

    private static GameObject Objects()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        // The canvas is laid out for 1080x1920 while the screen set by Reset is 1080x2340.
        canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        UIRoot root = canvas.AddComponent<UIRoot>();
        // WindowPanel becomes m_WindowPanels[0], the parent WindowManager gives every window it
        // creates.
        RectTransform windows = Node("WindowPanel", canvas.transform, 1080, 1920);
        Image loading = Add<Image>("Loading", canvas.transform);
        // Loading starts fully transparent and ignores raycasts, so it does not block taps on the
        // windows beneath; its icon starts disabled.
        loading.color = Color.clear;
        loading.raycastTarget = false;
        Image icon = Add<Image>("LoadingIcon", loading.transform);
        icon.enabled = false;
        root.m_FullScreenTrans = new[] { windows, loading.rectTransform };
        root.m_FullScreenScaleTrans = new[] { Node("Background", canvas.transform, 1080, 1920) };
        root.m_WindowPanels = new[] { windows };
        root.m_Loadings = new[] { loading, icon };
        root.m_FloatText = Add<Text>("FloatText", canvas.transform);

        GameObject manager = new GameObject("GameManager");
        // GameManager.Start finds CoroutineManager, SoundManager and WindowManager with
        // GetComponent, so all four must sit on this one object. Start also initialises the UIRoot
        // given here before opening the start window.
        manager.AddComponent<GameManager>().m_UIRoot = root;
        manager.AddComponent<CoroutineManager>();
        manager.AddComponent<WindowManager>();
        SoundManager sound = manager.AddComponent<SoundManager>();
        sound.m_EffectSource = manager.AddComponent<AudioSource>();
        // A single clip is enough because SoundName has a single member. PlayEffect indexes this
        // array by the enum's value, so the order must follow SoundName.
        sound.m_EffectClips = new[] { new AudioClip("effect_click") };

        GameObject debug = new GameObject("Debug");
        debug.AddComponent<FPSCounter>();
        debug.AddComponent<LogToScreen>();
        debug.AddComponent<ScreenShot>();
        return canvas;
    }

    private static GameObject WindowStart()
    {
        Window_Start window = Add<Window_Start>("Window_Start", null);
        Transform root = window.transform;
        window.m_AndroidHideGos = new[] { Node("AndroidOnly", root).gameObject };
        window.m_QR = Add<Image>("QR", root);
        window.m_QR.enabled = false;
        window.m_TitleBGTrans = Node("TitleBG", root, 800, 300);
        window.m_TitleTxt = Add<Text>("Title", window.m_TitleBGTrans);
        window.m_CircleBGTrans = Node("CircleBG", root, 600, 600);
        // Button returns the Image, so the start button's rect can be stored directly; StartText
        // is then placed under that rect.
        window.m_StartTrans = Button("Btn_Start", window.m_CircleBGTrans, window.Btn_Start).rectTransform;
        window.m_BtnStart = Add<Text>("StartText", window.m_StartTrans);
        window.m_HorizontalTrans = Node("Horizontal", root, 1000, 200);
        // The layout group arranges the four buttons added next in a row.
        window.m_HorizontalTrans.gameObject.AddComponent<HorizontalLayoutGroup>();
        Button("Btn_Setting", window.m_HorizontalTrans, window.Btn_Setting);
        Button("Btn_OtherGame", window.m_HorizontalTrans, window.Btn_OtherGame);
        Button("Btn_Like", window.m_HorizontalTrans, window.Btn_Like);
        Button("Btn_Share", window.m_HorizontalTrans, window.Btn_Share);
        window.m_CloundBtn = Button("Btn_Skin", root, window.Btn_Skin);

        // The trail parent and the star are siblings, the star at child 1.
        window.m_StarMoveTrans = Node("StarMove", root);
        // TrailRoot is created before Star so that it takes child 0 and Star sits at child 1;
        // inserting a node ahead of them shifts Star's index.
        window.m_StarTrailTrans = Node("TrailRoot", window.m_StarMoveTrans);
        window.m_StarImg = Add<Image>("Star", window.m_StarMoveTrans);
        window.m_Star = window.m_StarImg.rectTransform;
        window.m_LightImg = Add<Image>("Light", window.m_StarMoveTrans);
        window.m_Light = window.m_LightImg.rectTransform;
        window.m_TrailTrans = Node("Trail", window.m_StarMoveTrans);

        window.m_SkinsBg = Button("Btn_SkinBg", root, window.Btn_SkinBg);
        // The skin background is a button tinted black at 60 percent opacity.
        window.m_SkinsBg.color = new Color(0, 0, 0, 0.6f);
        window.m_SkinPanel = Node("SkinPanel", root, 1080, 932);
        // The returned Image's transform parents the label, so each label is a child of its
        // button.
        window.m_BtnTxtSkin = Add<Text>("Text", Button("Btn_StarSkin", window.m_SkinPanel, window.Btn_StarSkin).transform);
        window.m_BtnTxtTrail = Add<Text>("Text", Button("Btn_TrailSkin", window.m_SkinPanel, window.Btn_TrailSkin).transform);
        window.m_CoinCount = Add<Text>("CoinCount", window.m_SkinPanel);
        Button("Btn_ClearTrail", window.m_SkinPanel, window.ClearParticleEffect);
        window.m_StarSkin = List("StarSkinList", window.m_SkinPanel);
        window.m_TrailSkin = List("TrailSkinList", window.m_SkinPanel);
        // The trail list starts inactive, so only the star skin list shows when the panel first
        // opens.
        window.m_TrailSkin.gameObject.SetActive(false);
        return window.gameObject;
    }

    private static GameObject WindowCW()
    {
        Window_CW window = Add<Window_CW>("Window_CW", null);
        window.m_PriceText = Add<Text>("Price", window.transform);
        Button("Btn_Confirm", window.transform, window.Btn_Confirm);
        Button("Btn_Cancel", window.transform, window.Btn_Cancel);
        return window.gameObject;
    }

    private static GameObject SkinButton(string name)
    {
        // The root object carries the Image, the StarSkins component and the Button together; the
        // icon and the price tag are its children.
        Image background = Add<Image>(name, null);
        StarSkins skin = background.gameObject.AddComponent<StarSkins>();
        skin.m_Btn = background.gameObject.AddComponent<Button>();
        skin.m_Image = Add<Image>("Icon", background.transform);
        skin.m_PriceText = Add<Text>("Price", Node("PriceTag", background.transform));
        return background.gameObject;
    }

    /// <summary>
    /// A trail: two particle systems (three for trail 4), the second with trails on.
    /// </summary>
    private static GameObject Trail(int index)
    {
        ParticleBase trail = Add<ParticleBase>("StarTrailSkin" + index, null);
        trail.m_ParticleIndex = index;
        trail.m_RotateWithGraphic = true;
        // Trail 4 gets three particle systems and every other trail gets two; only Particle1 has
        // trails enabled in each.
        for (int i = 0; i < (index == 4 ? 3 : 2); i++)
        {
            ParticleSystem particle = Add<ParticleSystem>("Particle" + i, trail.transform);
            // Particle system modules are structs that write through to their system, so setting
            // fields on these local copies changes the particle system itself.
            ParticleSystem.EmissionModule emission = particle.emission;
            emission.rateOverTime = 20f;
            ParticleSystem.TrailModule trails = particle.trails;
            trails.enabled = i == 1;
        }
        return trail.gameObject;
    }

    private static ScrollRect List(string name, Transform parent)
    {
        ScrollRect list = Add<ScrollRect>(name, parent);
        list.content = Node("Content", list.transform);
        return list;
    }

    private static Image Button(string name, Transform parent, UnityAction onClick)
    {
        Image image = Add<Image>(name, parent);
        // The Image is returned rather than the Button so callers can tint it or use its
        // rectTransform.
        image.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
        return image;
    }

    /// <summary>
    /// A null parent leaves the new object at the root, which is how the prefab roots above are
    /// made.
    /// </summary>
    private static T Add<T>(string name, Transform parent) where T : Component => Node(name, parent).gameObject.AddComponent<T>();

    private static RectTransform Node(string name, Transform parent, float width = 200, float height = 200)
    {
        // The cast cannot fail because the object is created with a RectTransform.
        RectTransform node = (RectTransform) new GameObject(name, typeof(RectTransform)).transform;
        // Passing false keeps local values as given instead of preserving the world position under
        // the new parent.
        node.SetParent(parent, false);
        node.sizeDelta = new Vector2(width, height);
        return node;
    }
}
