/*
 * Pops a UI element in and out by scale on top of Effect's show and disappear flow. Show sets the
 * scale to zero and tweens back to the scale captured in Awake with an overshoot, then calls
 * showEnd. Disappear shrinks to zero, calls disAppearEnd and then destroys or deactivates the
 * object, depending on disappearType. Start schedules DelayShow only when autoShow is set.
 */
using DG.Tweening;
using UnityEngine;

public class UIEffect : Effect
{
    public enum DisappearType
    {
        None,
        Deactivate,
        Destroy
    }

    public DisappearType disappearType = DisappearType.None;
    public float tweenTime = 0.3f;

    Vector3 m_scale = Vector3.one;

    void Awake()
    {
        // The scale is captured in Awake, before any tween sets it to zero, and serves as the
        // target for Show and Restart.
        m_scale = transform.localScale;
    }

    protected override void Start()
    {
        if (autoShow)
        {
            DelayShow(delayTime);
        }
    }

    public override void Show()
    {
        base.Show();
        transform.DOKill(false);
        transform.localScale = Vector3.zero;
        transform.DOScale(m_scale, tweenTime).SetEase(Ease.OutBack).OnComplete(showEnd);
    }

    public override void Disappear()
    {
        base.Disappear();
        transform.DOKill(false);
        transform.DOScale(Vector3.zero, tweenTime).SetEase(Ease.InBack).OnComplete(() =>
        {
            disAppearEnd();
            if (disappearType == DisappearType.Destroy)
            {
                Destroy(gameObject);
            }
            else if (disappearType == DisappearType.Deactivate)
            {
                gameObject.SetActive(false);
            }
        });
    }

    public void Restart()
    {
        // Cuts off a running show or disappear without its callbacks and snaps back to the
        // captured scale.
        transform.DOKill(false);
        transform.localScale = m_scale;
    }
}
