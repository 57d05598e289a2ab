/*
 * Holds the world position handed to TouchManager's touch handlers.
 */
using UnityEngine;

public class TouchEventArgs
{
    public Vector3 touchedPos;

    public TouchEventArgs(Vector3 touchedPos)
    {
        this.touchedPos = touchedPos;
    }
}
