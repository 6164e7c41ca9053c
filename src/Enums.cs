/// <summary>
/// Window prefab names in the prefabs bundle.
/// </summary>
public enum WindowName
{
    Window_Start,
    Window_Select,
    Window_Setting,
    Window_CW
}

/// <summary>
/// Row IDs of the language table in Resources/Language.txt.
/// </summary>
public enum LanguageID
{
    BtnSkin,
    BtnTrail,
    TxtTitle,
    BtnStart,
    TxtNotEnoughStar
}

/// <summary>
/// Sound effects; the value indexes SoundManager.m_EffectClips.
/// </summary>
public enum SoundName
{
    effect_click
}

/// <summary>
/// Asset bundle file names under the streaming assets folder.
/// </summary>
public enum AssetBundleNames
{
    prefabs,
    textures
}

public enum ParticleType
{
    Preview,
    Game
}

public enum PlatformType
{
}

public enum PowerDirection
{
}

public enum StarType
{
}
