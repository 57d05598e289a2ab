/*
 * Forwards Unity pointer click and pointer down events on this object to assignable callbacks,
 * passing the object and the event data. Get returns the existing listener or adds one, so
 * repeated calls share a single component. Unity's event system delivers these events only when a
 * raycaster can hit the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MyEventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler
{
    public delegate void VoidDelegate(GameObject go, PointerEventData eventData);

    public VoidDelegate OnClick;
    public VoidDelegate OnDown;

    /// <summary>
    /// Callers usually assign OnClick or OnDown on the returned listener; assigning replaces any
    /// earlier callback.
    /// </summary>
    public static MyEventTriggerListener Get(GameObject go)
    {
        MyEventTriggerListener listener = go.GetComponent<MyEventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<MyEventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick(gameObject, eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnDown != null)
        {
            OnDown(gameObject, eventData);
        }
    }
}
