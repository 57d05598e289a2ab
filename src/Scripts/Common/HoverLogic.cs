/*
 * Base component that forwards hover and hover-out notifications about a dragged object to any
 * subscribed handlers. Calls with no subscribers do nothing.
 */
using System;
using UnityEngine;

public abstract class HoverLogic : MonoBehaviour
{
    public event Action<GameObject> OnHoverEvent;
    public event Action<GameObject> OnHoverOutEvent;

    public void Hover(GameObject dragged)
    {
        if (OnHoverEvent != null)
        {
            OnHoverEvent(dragged);
        }
    }

    public void HoverOut(GameObject dragged)
    {
        if (OnHoverOutEvent != null)
        {
            OnHoverOutEvent(dragged);
        }
    }
}
