/*
 * Plays a squash-and-stretch wobble on this object and raises OnDown when the width animation
 * finishes. Start caches the transform and its starting scale, which BeginEffect scales from.
 * is_click is set on the first call and never cleared in this class, so each instance plays the
 * effect at most once.
 */
using UnityEngine;
using DG.Tweening;

public class ItemEffect : ItemEffectBase
{
    public delegate void VoidDelegate1();
    public event VoidDelegate1 OnDown;

    private bool is_click;
    private Transform m_transform;
    private Vector3 m_originalScale;

    void Start()
    {
        m_transform = transform;
        m_originalScale = transform.localScale;
    }

    void Update()
    {

    }

    public override void BeginEffect()
    {
        if (is_click)
        {
            return;
        }
        is_click = true;
        base.BeginEffect();
        // If Start has not run yet, the call still marks the item clicked but plays nothing, and
        // OnDown is never raised.
        if (!m_transform)
        {
            return;
        }

        Sequence soundSequence = DOTween.Sequence();
        soundSequence.AppendCallback(() =>
        {
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_open_glass_cover);
        });

        // A zero starting scale would make every factor give zero, so it falls back to unit scale.
        if (m_originalScale == Vector3.zero)
        {
            m_originalScale = Vector3.one;
        }

        // Five 0.2-second steps take one second in total. Width and height move in opposite phase,
        // so the object squashes one way while it stretches the other, and both end at the
        // original scale (factor 1).
        float[] widthFactors = { 0.7f, 1.15f, 0.7f, 1.15f, 1f };
        Sequence widthSequence = DOTween.Sequence();
        foreach (float factor in widthFactors)
        {
            widthSequence.Append(m_transform.DOScaleX(m_originalScale.x * factor, 0.2f));
        }
        widthSequence.Play().OnComplete(() =>
        {
            if (OnDown != null)
            {
                OnDown();
            }
        });

        float[] heightFactors = { 1.15f, 0.9f, 1.15f, 0.9f, 1f };
        Sequence heightSequence = DOTween.Sequence();
        foreach (float factor in heightFactors)
        {
            heightSequence.Append(m_transform.DOScaleY(m_originalScale.y * factor, 0.2f));
        }
        heightSequence.Play();
    }

    public override void EndEffect()
    {
        base.EndEffect();
    }
}
