/*
 * Tracks the most recently awakened Loading object in a static field. Remove destroys that object
 * and then notifies OnRemoved subscribers.
 */
using System;
using UnityEngine;

public class Loading : MonoBehaviour
{
    public static Loading current;

    public event Action<Loading> OnRemoved;

    void Awake()
    {
        current = this;
    }

    public void Remove()
    {
        // Destroy takes effect at the end of the frame, so handlers still see a live object.
        Destroy(gameObject);
        if (OnRemoved != null)
        {
            OnRemoved(this);
        }
    }
}
