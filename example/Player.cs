/*
 * Simulates pointer input to drive scenes. Positions are given in world space and converted to
 * screen space, and every press, release and move goes through UnityPlayer followed by one Frame
 * call.
 */
using UnityEngine;

public static class Player
{
    public static void Press(Vector3 world)
    {
        UnityPlayer.PointerDown(UnityPlayer.WorldToScreen(world));
        UnityPlayer.Frame();
    }

    public static void Release()
    {
        UnityPlayer.PointerUp();
        UnityPlayer.Frame();
    }

    public static void Tap(Vector3 world)
    {
        Press(world);
        Release();
    }

    public static void Tap(GameObject go)
    {
        Tap(go.transform.position);
    }

    public static void Tap(string path)
    {
        Tap(GameObject.Find(path));
    }

    public static void MoveTo(Vector3 world, int steps = 8)
    {
        // Starts from the current mouse position and reaches the target on the last step; with 8
        // steps, step 4 is halfway. A steps value of 0 or less sends no move.
        Vector2 from = Input.mousePosition;
        Vector2 to = UnityPlayer.WorldToScreen(world);
        for (int i = 1; i <= steps; i++)
        {
            UnityPlayer.PointerMove(from + (to - from) * ((float)i / steps));
            UnityPlayer.Frame();
        }
    }

    public static void Drag(Vector3 from, Vector3 to)
    {
        Press(from);
        MoveTo(to);
        Release();
    }
}
