using UnityEngine;

/// <summary>
/// Plays sound effects unless they are turned off in the settings.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource m_EffectSource;
    /// <summary>
    /// One clip for each SoundName, in its order.
    /// </summary>
    public AudioClip[] m_EffectClips;

    public static SoundManager Instance { get; private set; }

    public void Init()
    {
        Instance = this;
    }

    public void PlayEffect(SoundName soundName)
    {
        // Effects are on until the setting is saved as false.
        if (GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, "true").ToBool())
        {
            m_EffectSource.PlayOneShot(m_EffectClips[(int) soundName]);
        }
    }
}
