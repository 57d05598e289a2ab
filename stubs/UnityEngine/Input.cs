// Stand-in for the Unity engine (UnityEngine): Input, fed by the host's pointer and keys through UnityPlayer.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only these two keys exist in this stub, unlike Unity, whose KeyCode lists every key, mouse
    /// button and joystick button.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal enum PointerEvent
        {
            Down,
            Move,
            Up
        }

        struct Queued
        {
            public PointerEvent kind;
            public Vector2 position;
        }

        static readonly Queue<Queued> s_queue = new Queue<Queued>();
        static readonly Queue<KeyCode> s_keys = new Queue<KeyCode>();
        internal static Vector2 s_pending;
        static Vector2 s_position;
        static bool s_held;
        static bool s_down;
        static bool s_up;
        static bool s_moved;
        static KeyCode s_keyDown;

        public static Vector3 mousePosition
        {
            get { return new Vector3(s_position.x, s_position.y, 0f); }
        }

        /// <summary>
        /// Only button 0 is tracked in this stub, so every other button always reads false, unlike
        /// Unity, which reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && s_keyDown == key;
        }

        internal static bool pointerHeld
        {
            get { return s_held; }
        }

        internal static bool pointerDown
        {
            get { return s_down; }
        }

        internal static bool pointerUp
        {
            get { return s_up; }
        }

        internal static bool pointerMoved
        {
            get { return s_moved; }
        }

        internal static Vector2 pointerPosition
        {
            get { return s_position; }
        }

        internal static void Queue(PointerEvent kind, Vector2 position)
        {
            s_pending = position;
            s_queue.Enqueue(new Queued { kind = kind, position = position });
        }

        internal static void QueueKey(KeyCode key)
        {
            s_keys.Enqueue(key);
        }

        internal static void BeginFrame()
        {
            if (s_keys.Count > 0)
            {
                s_keyDown = s_keys.Dequeue();
            }
            if (s_queue.Count == 0)
            {
                return;
            }
            Queued e = s_queue.Dequeue();
            s_moved = e.position != s_position;
            s_position = e.position;
            if (e.kind == PointerEvent.Down && !s_held)
            {
                s_down = true;
                s_held = true;
            }
            else if (e.kind == PointerEvent.Up && s_held)
            {
                s_up = true;
                s_held = false;
            }
        }

        internal static void EndFrame()
        {
            s_down = false;
            s_up = false;
            s_moved = false;
            s_keyDown = KeyCode.None;
        }

        internal static void Reset()
        {
            s_queue.Clear();
            s_keys.Clear();
            s_pending = Vector2.zero;
            s_position = Vector2.zero;
            s_held = false;
            EndFrame();
        }
    }
}
