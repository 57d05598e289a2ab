/*
 * Adds entry and exit animations for the children of the scroll view's content (or of the view
 * itself when content is unset), plus a switch that blocks dragging. Init and InitAllReverse both
 * go through Enter, which raises the begin callback, staggers one tween per child by itemDelay in
 * a sequence, and raises the end callback once the last tween ends. DisappearFunc shrinks every
 * child at once and can then deactivate the object. The drag overrides pass events on to
 * ScrollRect only while dragEnable is true, and only then raise their callbacks.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScrollRectExtends : ScrollRect
{
    public Action OnInitBeginCallBack;
    public Action OnInitEndCallBack;
    public Action OnBeginDragCallBack;
    public Action OnEndDragCallBack;
    public bool dragEnable = true;
    public float itemDelay = 0.1f;
    public float itemTime = 0.3f;

    Transform Items
    {
        get { return content != null ? content : transform; }
    }

    public void Init()
    {
        gameObject.SetActive(true);
        Enter(item =>
        {
            // Children start at zero scale and overshoot back to one, so any other scale a child
            // had is lost.
            item.localScale = Vector3.zero;
            return item.DOScale(Vector3.one, itemTime).SetEase(Ease.OutBack);
        }, false);
    }

    public void InitAllReverse(float offset)
    {
        Enter(item =>
        {
            // The home position is read before the offset is applied, so each child slides back to
            // where it stood.
            Vector3 home = item.position;
            item.position = home + new Vector3(offset, 0f, 0f);
            return item.DOMove(home, itemTime).SetEase(Ease.OutBack);
        }, true);
    }

    void Enter(Func<Transform, Tween> tween, bool reverse)
    {
        if (OnInitBeginCallBack != null)
        {
            OnInitBeginCallBack();
        }
        Transform items = Items;
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < items.childCount; i++)
        {
            // In reverse order the last child starts first. With three children and itemDelay 0.1,
            // the third starts at 0, the second at 0.1 and the first at 0.2.
            Transform item = items.GetChild(reverse ? items.childCount - 1 - i : i);
            item.DOKill(false);
            seq.Insert(i * itemDelay, tween(item));
        }
        // The callback sits at the sequence's end: with three children, itemDelay 0.1 and itemTime
        // 0.3, that is 0.2 + 0.3 = 0.5 seconds.
        seq.AppendCallback(() =>
        {
            if (OnInitEndCallBack != null)
            {
                OnInitEndCallBack();
            }
        });
    }

    public void DisappearFunc(bool hide = true)
    {
        Transform items = Items;
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < items.childCount; i++)
        {
            Transform item = items.GetChild(i);
            item.DOKill(false);
            // Join places each tween at the last insert position, which stays 0 here, so all
            // children shrink together.
            seq.Join(item.DOScale(Vector3.zero, itemTime).SetEase(Ease.InBack));
        }
        seq.AppendCallback(() =>
        {
            if (hide)
            {
                gameObject.SetActive(false);
            }
        });
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // When dragging is off, the base scroll and the callback are both skipped, for begin as
        // well as end.
        if (!dragEnable)
        {
            return;
        }
        base.OnBeginDrag(eventData);
        if (OnBeginDragCallBack != null)
        {
            OnBeginDragCallBack();
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (dragEnable)
        {
            base.OnDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (!dragEnable)
        {
            return;
        }
        base.OnEndDrag(eventData);
        if (OnEndDragCallBack != null)
        {
            OnEndDragCallBack();
        }
    }
}
