/*
 * Toggles a platform between a solid state and a ghost state. Each Transition call turns all of
 * its colliders off or on and sets the alpha of its images to 0.25 or 1, keeping their RGB.
 * m_InitEnable records the current state and flips after every call, so successive calls
 * alternate.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformBase : MonoBehaviour
{
    public PlatformType m_Type;
    [HideInInspector] public Image[] m_Graphics;
    [HideInInspector] public PowerDirection m_PowerDirection;
    [HideInInspector] public bool m_TransitionAble;
    [HideInInspector] public Collider2D[] m_Colliders;
    [HideInInspector] public StarType m_StarType;
    [HideInInspector] public RectTransform[] m_BlackHole;
    [HideInInspector] public bool m_InitEnable = true;

    [HideInInspector]
    public float m_MaxSpeed =1f;

    public void Transition()
    {
        // True means the platform is currently present, so this branch removes it; the flag starts
        // as true.
        if (m_InitEnable)//变不存在
        {
            for (int i = 0; i < m_Colliders.Length; i++) //关闭碰撞
            {
                m_Colliders[i].enabled = false;
            }

            for (int i = 0; i < m_Graphics.Length; i++) //产生透明
            {
                m_Graphics[i].color = new Color(m_Graphics[i].color.r, m_Graphics[i].color.g, m_Graphics[i].color.b,
                    0.25f);
            }
        }
        else//变存在
        {
            for (int i = 0; i < m_Colliders.Length; i++) //启动碰撞
            {
                m_Colliders[i].enabled = true;
            }

            for (int i = 0; i < m_Graphics.Length; i++) //恢复颜色
            {
                m_Graphics[i].color = new Color(m_Graphics[i].color.r, m_Graphics[i].color.g, m_Graphics[i].color.b, 1f);
            }
        }

        // Flipped last so that the next call takes the other branch: true leads to ghost, then
        // false leads back to solid.
        m_InitEnable = !m_InitEnable;
    }
}
