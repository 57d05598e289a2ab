/*
 * A singleton, created on first access and kept across scene loads, that turns left mouse button
 * state into touch events each frame. A press raises onFirstTouchBegan. Holding while the pointer
 * has moved raises onFirstTouchMoved. Release raises onFirstTouchEnded. Each passes the pointer's
 * world position with z set to 0. The last position is stored every frame so that moves are
 * reported only when the point changed.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour
{
    static TouchManager m_instance;

    public TouchEventHandler onFirstTouchBegan;
    public TouchEventHandler onFirstTouchMoved;
    public TouchEventHandler onFirstTouchEnded;
    public TouchEventHandler onTwoTouchMoved;

    Vector3 m_lastPosition;

    public static TouchManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("[TouchManager]");
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<TouchManager>();
            }
            return m_instance;
        }
    }

    void Update()
    {
        Camera cam = Camera.main;
        // With no main camera, no events are raised and m_lastPosition is left as it was.
        if (cam == null)
        {
            return;
        }
        Vector3 pos = cam.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        // The branches exclude each other, so the frame of a press never also reports a move.
        if (Input.GetMouseButtonDown(0))
        {
            Raise(onFirstTouchBegan, pos);
        }
        else if (Input.GetMouseButton(0) && pos != m_lastPosition)
        {
            Raise(onFirstTouchMoved, pos);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Raise(onFirstTouchEnded, pos);
        }
        m_lastPosition = pos;
    }

    static void Raise(TouchEventHandler handler, Vector3 pos)
    {
        if (handler != null)
        {
            handler(new TouchEventArgs(pos));
        }
    }
}
