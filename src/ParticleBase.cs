/*
 * Wraps the child particle systems of an effect so the effect can run in a preview UI or in
 * gameplay. Init must be called first. It collects the systems into m_Particles and, depending on
 * m_ParticleIndex, sets their simulation spaces. For gameplay it also moves emission of system 0
 * from time to distance. Last, it picks the star transform whose rotation Update copies when
 * m_RotateWithGraphic is on. The per-system helpers check the index and skip, or return false,
 * when it is past the end.
 */
using UnityEngine;

public class ParticleBase : MonoBehaviour
{
    /// <summary>
    /// Effect variant number that selects which child systems get reconfigured; a value with no
    /// case changes only system 0.
    /// </summary>
    public int m_ParticleIndex;
    public bool m_RotateWithGraphic;
    /// <summary>
    /// Custom simulation frame for preview; it must be set before Init with ParticleType.Preview,
    /// or the Custom calls return false and leave those systems unchanged.
    /// </summary>
    [HideInInspector] internal Transform m_CustomTrans;

    private ParticleSystem[] m_Particles;
    private RectTransform m_Trans;//自身
    private bool m_InitComplete;
    private RectTransform m_StarTrans;

    private void Update()
    {
        // The rotation is copied each frame, so the effect turns with the star graphic; before
        // Init m_StarTrans is null and nothing happens.
        if (m_RotateWithGraphic && m_StarTrans != null)
        {
            Rotate(m_StarTrans.rotation);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init(ParticleType particleType)
    {
        m_Trans = GetComponent<RectTransform>();
        // Includes this object's own ParticleSystem and skips inactive children; the numeric
        // indices used below follow the order of this array.
        m_Particles = transform.GetComponentsInChildren<ParticleSystem>();
        if (particleType.Equals(ParticleType.Preview))
        {
            InitPreView();
        }
        else if (particleType.Equals(ParticleType.Game))
        {
            InitGame();
        }
    }

    /// <summary>
    /// 預覽初始化
    /// </summary>
    private void InitPreView()
    {
        // System 0 goes to the custom frame first, and cases 8 and 12 then set it back to Local,
        // so the order of these calls matters.
        SetSimulationSpace(0, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
        switch (m_ParticleIndex)
        {
            case 1:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
                break;
            case 2:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
                break;
            case 3:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
                break;
            case 4:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
                SetSimulationSpace(2, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
                break;
            case 5:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
                break;
            case 6:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
                break;
            case 8:
                SetSimulationSpace(0, ParticleSystemSimulationSpace.Local);
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
                break;
            case 10:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
                break;
            case 12:
                SetSimulationSpace(0, ParticleSystemSimulationSpace.Local);
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, m_CustomTrans);
                break;
        }
        // In preview the star graphic is taken to be the second child of the grandparent; GetChild
        // throws if that object has fewer children.
        m_StarTrans = transform.parent.parent.GetChild(1).GetComponent<RectTransform>();
    }


    /// <summary>
    /// 遊戲初始化
    /// </summary>
    private void InitGame()
    {
        // World space leaves particles that were already emitted in place while the object moves;
        // cases 8 and 12 switch system 0 back to Local.
        SetSimulationSpace(0, ParticleSystemSimulationSpace.World);
        // Cases that call ToggleEmissionModule(0) make system 0 emit per distance travelled, so it
        // emits only while moving.
        switch (m_ParticleIndex)
        {
            case 1:
                ToggleEmissionModule(0);
                break;
            case 2:
                ToggleEmissionModule(0);
                SetSimulationSpace(1, ParticleSystemSimulationSpace.World);
                break;
            case 3:
                ToggleEmissionModule(0);
                break;
            case 4:
                ToggleEmissionModule(0);
                SetSimulationSpace(1, ParticleSystemSimulationSpace.World);
                SetSimulationSpace(2, ParticleSystemSimulationSpace.World);
                break;
            case 5:
                ToggleEmissionModule(0);
                break;
            case 6:
                ToggleEmissionModule(0);
                break;
            case 8:
                SetSimulationSpace(0, ParticleSystemSimulationSpace.Local);
                break;
            case 9:
                ToggleEmissionModule(0);
                break;
            case 10:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.World);
                break;
            case 12:
                SetSimulationSpace(0, ParticleSystemSimulationSpace.Local);
                SetSimulationSpace(1, ParticleSystemSimulationSpace.World);
                break;
        }
        // In gameplay the star graphic is the grandparent's first child rather than its second.
        m_StarTrans = transform.parent.parent.GetChild(0).GetComponent<RectTransform>();
    }

    /// <summary>
    /// 转换尾巴为客制化座标
    /// </summary>
    /// <param name="trans"></param>
    public void ChangeTrailComponentToCustomTrans(Transform trans)
    {
        // Makes the same per-index choices as InitPreView but with the given transform; with null
        // every Custom call fails while the Local calls in cases 8 and 12 still apply.
        SetSimulationSpace(0, ParticleSystemSimulationSpace.Custom, trans);
        switch (m_ParticleIndex)
        {
            case 1:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, trans);
                break;
            case 2:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, trans);
                break;
            case 3:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, trans);
                break;
            case 4:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, trans);
                SetSimulationSpace(2, ParticleSystemSimulationSpace.Custom, trans);
                break;
            case 5:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, trans);
                break;
            case 6:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, trans);
                break;
            case 8:
                SetSimulationSpace(0, ParticleSystemSimulationSpace.Local);
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, trans);
                break;
            case 10:
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, trans);
                break;
            case 12:
                SetSimulationSpace(0, ParticleSystemSimulationSpace.Local);
                SetSimulationSpace(1, ParticleSystemSimulationSpace.Custom, trans);
                break;
        }
    }


    /// <summary>
    /// 播放
    /// </summary>
    public virtual void Play()
    {
        // m_Particles is filled only in Init, so Play and Stop throw if they are called earlier.
        foreach (ParticleSystem t in m_Particles)
        {
            t.Play();
        }
    }

    /// <summary>
    /// 停止
    /// </summary>
    public virtual void Stop()
    {
        foreach (ParticleSystem t in m_Particles)
        {
            t.Stop();
        }
    }


    /// <summary>
    /// 設定模擬空間
    /// </summary>
    /// <param name="index"></param>
    /// <param name="type"></param>
    /// <param name="trans"></param>
    public bool SetSimulationSpace(int index, ParticleSystemSimulationSpace type,
        Transform trans = null)
    {
        // Returns false and changes nothing for an index past the last system or a space outside
        // the range from Local to Custom.
        if (index > m_Particles.Length - 1 || type > ParticleSystemSimulationSpace.Custom || type < ParticleSystemSimulationSpace.Local) return false;

        // The main module is a handle to the live system, so setting its properties changes the
        // particle system directly.
        var main = m_Particles[index].main;
        if (type != ParticleSystemSimulationSpace.Custom)
        {
            main.simulationSpace = type;
        }
        else
        {
            if (trans == null) return false;
            main.simulationSpace = type;
            main.customSimulationSpace = trans;
        }

        return true;
    }


    public void ToggleEmissionModule(int index)
    {
        if (index > m_Particles.Length - 1) return;
        var emissionModule = m_Particles[index].emission;
        // Only the constant of rateOverTime is read: 20 per second becomes 20 per unit of
        // distance, and the time rate drops to 0. A second call on the same system leaves both
        // rates at 0.
        var rate = emissionModule.rateOverTime.constant;
        emissionModule.rateOverTime = 0f;
        emissionModule.rateOverDistance = rate;
    }


    public void SetPlayOnAwake(int index)
    {
        if (index > m_Particles.Length - 1) return;
        var main = m_Particles[index].main;
        main.playOnAwake = true;
    }

    public void SetTrailSimulationSpace(int index, bool state)
    {
        // Does nothing when the index is out of range or the trail module is disabled; true makes
        // trails live in world space.
        if (index > m_Particles.Length - 1 || !m_Particles[index].trails.enabled) return;
        var trailModule = m_Particles[index].trails;
        trailModule.worldSpace = state;
    }

    /// <summary>
    /// 旋轉
    /// </summary>
    /// <param name="quat"></param>
    private void Rotate(Quaternion quat)
    {
        m_Trans.rotation = quat;
    }
}
