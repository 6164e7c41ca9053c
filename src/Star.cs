/*
 * Animates a collectable star with DOTween. Init caches the parts and must run before the other
 * methods; StarIdleAnim calls it and starts an endless spin-and-glow loop. GetStarAnim replaces
 * that loop with a pop animation that ends in Disappear, which shrinks the star and deactivates
 * it. The sequences use unscaled time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Star : MonoBehaviour
{
    private RectTransform m_Trans;
    private RectTransform m_StarBodyTrans;
    private CircleCollider2D m_CircleCollider;
    private ParticleSystem m_StarParticle;
    private RectTransform m_StarLight;
    private Image m_StarLightImg;


    public Sequence m_StarAnim;

    public void Init()
    {
        m_Trans = GetComponent<RectTransform>();
        // Child 1 is the body that spins and child 0 the glow, so the hierarchy must keep this
        // order.
        m_StarBodyTrans = transform.GetChild(1).GetComponent<RectTransform>();
        m_CircleCollider = GetComponent<CircleCollider2D>();

        m_StarParticle = GetComponent<ParticleSystem>();
        m_StarLight = transform.GetChild(0).GetComponent<RectTransform>();
        m_StarLightImg = transform.GetChild(0).GetComponent<Image>();
    }

    //星星动画
    public void GetStarAnim()
    {
        // Turning the collider off first stops the star from triggering further collisions while
        // it animates out.
        m_CircleCollider.enabled = false;
        m_StarLightImg.enabled = false;
        m_StarAnim.Kill();
        m_Trans.localScale = Vector3.one * 0.5f;
        m_Trans.localRotation = Quaternion.Euler(0, 0, -30f);
        m_StarParticle.Play();
        m_StarAnim =
            DOTween.Sequence()
                .Insert(0f, m_Trans.DOScale(Vector3.one * 1.5f, 0.5f).SetEase(Ease.OutBack))
                .Insert(0f, m_Trans.DORotate(Vector3.zero, 0.5f).SetEase(Ease.OutElastic))
                .OnComplete(() => { Disappear(); })
                .SetUpdate(true);
    }

    //星星idle动画
    public void StarIdleAnim()
    {
        Init();
        // Each 3-second loop turns the body once while the glow grows to 1.2 and fades twice, each
        // time over 1.5 s; auto-kill is off so StopAnim or GetStarAnim can still Kill it.
        m_StarAnim = DOTween.Sequence()
            .Insert(0, m_StarBodyTrans.DORotate(new Vector3(0, 0, 360), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear))
            .Insert(0,
                m_StarLight.DOScale(Vector3.one * 1.2f, 1.5f).SetEase(Ease.Linear).SetLoops(2, LoopType.Restart))
            .Insert(0, m_StarLightImg.DOFade(0f, 1.5f).SetEase(Ease.Linear).SetLoops(2, LoopType.Restart))
            .SetLoops(-1).SetAutoKill(false)
            .SetUpdate(true);
    }

    private void Disappear()
    {
        m_Trans.DOScale(Vector3.zero, 0.2f).SetEase(Ease.Linear).OnComplete(() => { gameObject.SetActive(false); });
    }

    public void StopAnim()
    {
        if (m_StarAnim!=null)
        {
            m_StarAnim.Kill();
        }
    }
}
