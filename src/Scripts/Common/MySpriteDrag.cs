/*
 * Lets a sprite be dragged through the event system's begin, drag and end callbacks. Begin records
 * the home position, rotation and scale, tilts and enlarges the sprite, and keeps the offset
 * between the grab point and the pivot. Each drag places the sprite at the pointer plus that
 * offset. While a drag lasts, Update tests one point against 2D colliders, calls Hover on the
 * HoverLogic targets under it and calls HoverOut when a target is left. Ending the drag raises an
 * event and, when releaseAutoBack is set and the component is still enabled, tweens the sprite
 * home after restoring its rotation and scale.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class MySpriteDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event Action<MySpriteDrag> OnBeginDragAction;
    public event Action<MySpriteDrag> OnEndDragAction;
    public event Action<MySpriteDrag> OnTweenBackAction;

    public bool releaseAutoBack = true;
    public float dragChangeRotate;
    public float dragScale = 1.1f;
    public float backTime = 0.3f;

    Vector3 m_home;
    Vector3 m_grabOffset;
    Quaternion m_defaultRotation = Quaternion.identity;
    Vector3 m_defaultScale = Vector3.one;
    bool m_dragging;
    readonly List<HoverLogic> m_hovered = new List<HoverLogic>();

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Stops any tween still moving this transform, such as an unfinished return from
        // BackPosition, so the home recorded next is where the sprite really stands.
        transform.DOKill(false);
        m_home = transform.position;
        m_defaultRotation = transform.localRotation;
        m_defaultScale = transform.localScale;
        // The offset keeps the sprite from jumping under the pointer. With the sprite at (2,1) and
        // the press at world (1.5,1), the offset is (0.5,0), so a later pointer at (3,2) puts the
        // sprite at (3.5,2). The z part of the offset plays no role, because OnDrag keeps
        // m_home.z.
        m_grabOffset = m_home - PointerWorld(eventData.pressPosition);
        transform.localRotation = Quaternion.Euler(0, 0, dragChangeRotate);
        transform.localScale = m_defaultScale * dragScale;
        m_dragging = true;
        if (OnBeginDragAction != null)
        {
            OnBeginDragAction(this);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // OnDrag and OnEndDrag do nothing unless OnBeginDrag ran and OnDisable has not cleared the
        // flag since.
        if (!m_dragging)
        {
            return;
        }
        Vector3 pos = PointerWorld(eventData.position) + m_grabOffset;
        transform.position = new Vector3(pos.x, pos.y, m_home.z);
        transform.localRotation = Quaternion.Euler(0, 0, dragChangeRotate);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!m_dragging)
        {
            return;
        }
        m_dragging = false;
        m_hovered.Clear();
        if (OnEndDragAction != null)
        {
            OnEndDragAction(this);
        }
        // If an OnEndDragAction listener disables this component, the sprite stays where it was
        // dropped.
        if (releaseAutoBack && enabled)
        {
            BackPosition();
        }
    }

    void OnDisable()
    {
        // Rotation and scale are reset only for a drag cut short by disabling; the position stays
        // where the drag left it.
        if (m_dragging)
        {
            SetDefaultRotation();
            SetDefaultScale();
        }
        m_dragging = false;
        m_hovered.Clear();
    }

    void Update()
    {
        if (!m_dragging)
        {
            return;
        }
        // The probe point is a child named "trigger" when present, otherwise the pivot. The child
        // is looked up again every frame.
        Transform trigger = transform.Find("trigger");
        Vector2 point = trigger != null ? trigger.position : transform.position;
        List<HoverLogic> hovered = new List<HoverLogic>();
        foreach (Collider2D col in Physics2D.OverlapPointAll(point))
        {
            foreach (HoverLogic target in col.GetComponents<HoverLogic>())
            {
                // Colliders on this sprite or its children are skipped, so the sprite never hovers
                // over itself.
                if (target.isActiveAndEnabled && !target.transform.IsChildOf(transform))
                {
                    hovered.Add(target);
                }
            }
        }
        foreach (HoverLogic target in hovered)
        {
            // A Hover handler can end the drag, for example by disabling this component, which
            // runs OnDisable. The flag is therefore checked again after each call, and the
            // remaining hover work is dropped.
            if (!m_dragging)
            {
                return;
            }
            target.Hover(gameObject);
        }
        if (!m_dragging)
        {
            return;
        }
        // HoverOut goes to this object's own HoverLogic components, not to the target that was
        // left. It fires at most once per frame, however many targets were left.
        foreach (HoverLogic left in m_hovered)
        {
            if (!hovered.Contains(left))
            {
                foreach (HoverLogic own in GetComponents<HoverLogic>())
                {
                    own.HoverOut(gameObject);
                }
                break;
            }
        }
        m_hovered.Clear();
        m_hovered.AddRange(hovered);
    }

    public void SetDefaultRotation()
    {
        transform.localRotation = m_defaultRotation;
    }

    public void SetDefaultScale()
    {
        transform.localScale = m_defaultScale;
    }

    public void BackPosition()
    {
        transform.DOKill(false);
        SetDefaultRotation();
        SetDefaultScale();
        // The completion callback turns this component back on, undoing a disable made during the
        // drop, and then raises OnTweenBackAction.
        transform.DOMove(m_home, backTime).OnComplete(() =>
        {
            enabled = true;
            if (OnTweenBackAction != null)
            {
                OnTweenBackAction(this);
            }
        });
    }

    static Vector3 PointerWorld(Vector2 screen)
    {
        // Needs a camera tagged MainCamera. A Vector2 screen point has z 0, so the world point
        // lies on the camera's near plane.
        return Camera.main.ScreenToWorldPoint(screen);
    }
}
