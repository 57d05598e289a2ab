// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer event data, the handler interfaces, and the
// dispatcher that hit-tests the host's pointer against UI graphics and 2D colliders each frame.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    /// <summary>
    /// Unlike Unity, whose PointerEventData constructor takes an EventSystem, this class has no
    /// constructor argument and carries only these seven pointer fields.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
    }
}

namespace UnityEngine
{
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// Pointer events are dispatched here without any EventSystem component or raycaster in the
    /// scene, unlike Unity, where UI and collider hits reach handlers only through an EventSystem
    /// and the raycasters placed on canvases and cameras.
    /// </summary>
    internal static class EventDispatcher
    {
        /// <summary>
        /// This threshold is fixed in this stub, unlike Unity, where EventSystem.pixelDragThreshold
        /// starts at the same 10 pixels and can be changed.
        /// </summary>
        const float DragThreshold = 10f;
        static PointerEventData s_data;

        internal static void Reset()
        {
            s_data = null;
        }

        internal static void Process()
        {
            if (Input.pointerDown)
            {
                Press();
            }
            else if (Input.pointerHeld && Input.pointerMoved)
            {
                Move();
            }
            else if (Input.pointerUp)
            {
                Release();
            }
        }

        static void Press()
        {
            Vector2 pos = Input.pointerPosition;
            GameObject hit = Raycast(pos);
            s_data = new PointerEventData();
            s_data.position = pos;
            s_data.pressPosition = pos;
            s_data.eligibleForClick = true;
            if (hit == null)
            {
                return;
            }
            GameObject down = Handler<IPointerDownHandler>(hit);
            if (down != null)
            {
                Execute<IPointerDownHandler>(down, h => h.OnPointerDown(s_data));
            }
            s_data.pointerPress = down ?? Handler<IPointerClickHandler>(hit);
            s_data.pointerDrag = Handler<IDragHandler>(hit);
        }

        static void Move()
        {
            if (s_data == null)
            {
                return;
            }
            Vector2 pos = Input.pointerPosition;
            s_data.delta = pos - s_data.position;
            s_data.position = pos;
            if (s_data.pointerDrag == null)
            {
                return;
            }
            if (!s_data.dragging && (pos - s_data.pressPosition).magnitude >= DragThreshold)
            {
                Execute<IBeginDragHandler>(s_data.pointerDrag, h => h.OnBeginDrag(s_data));
                s_data.dragging = true;
                if (s_data.pointerPress != s_data.pointerDrag)
                {
                    if (s_data.pointerPress != null)
                    {
                        Execute<IPointerUpHandler>(s_data.pointerPress, h => h.OnPointerUp(s_data));
                    }
                    s_data.eligibleForClick = false;
                    s_data.pointerPress = null;
                }
            }
            if (s_data.dragging && s_data.pointerDrag != null)
            {
                Execute<IDragHandler>(s_data.pointerDrag, h => h.OnDrag(s_data));
            }
        }

        static void Release()
        {
            if (s_data == null)
            {
                return;
            }
            PointerEventData data = s_data;
            s_data = null;
            data.delta = Input.pointerPosition - data.position;
            data.position = Input.pointerPosition;
            if (data.pointerPress != null)
            {
                Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                GameObject hit = Raycast(data.position);
                GameObject click = hit != null ? Handler<IPointerClickHandler>(hit) : null;
                if (click != null && click == data.pointerPress && data.eligibleForClick)
                {
                    Execute<IPointerClickHandler>(click, h => h.OnPointerClick(data));
                }
            }
            if (data.dragging && data.pointerDrag != null)
            {
                Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            }
        }

        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.m_parent)
            {
                foreach (Component c in t.gameObject.m_components)
                {
                    if (c is T && Accepts(c))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        static bool Accepts(Component c)
        {
            Behaviour b = c as Behaviour;
            return !c.m_destroyed && (b == null || b.isActiveAndEnabled);
        }

        static void Execute<T>(GameObject go, System.Action<T> call) where T : class
        {
            if (Object.IsNull(go))
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                if (c is T && Accepts(c))
                {
                    try
                    {
                        call(c as T);
                    }
                    catch (System.Exception e)
                    {
                        UnityPlayer.ReportException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Every enabled raycast-target Graphic under a Canvas and every 2D collider in the scene
        /// is tested, with UI graphics taking priority over colliders, and nothing needs a
        /// raycaster component as it would in Unity.
        /// </summary>
        internal static GameObject Raycast(Vector2 screen)
        {
            if (screen.x < 0f || screen.y < 0f || screen.x > Screen.width || screen.y > Screen.height)
            {
                return null;
            }
            Camera cam = Camera.main;
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(screen) : (Vector3)screen;
            GameObject best = null;
            int bestCanvas = int.MinValue;
            int bestIndex = -1;
            int index = 0;
            foreach (GameObject root in UnityPlayer.AllObjects())
            {
                if (root.transform.m_parent == null)
                {
                    Walk(root.transform, world, ref index, ref best, ref bestCanvas, ref bestIndex);
                }
            }
            if (best != null)
            {
                return best;
            }
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D c in Physics2D.AllColliders())
            {
                if (c.OverlapPoint(world))
                {
                    hits.Add(c);
                }
            }
            hits.Sort(Physics2D.CompareTop);
            return hits.Count > 0 ? hits[0].gameObject : null;
        }

        static void Walk(Transform t, Vector3 world, ref int index, ref GameObject best, ref int bestCanvas, ref int bestIndex)
        {
            GameObject go = t.gameObject;
            if (go.m_destroyed || !go.m_activeSelf)
            {
                return;
            }
            index++;
            Graphic g = go.GetComponent<Graphic>();
            if (g != null && g.enabled && g.raycastTarget && t is RectTransform && ((RectTransform)t).ContainsWorld(world))
            {
                Canvas canvas = go.GetComponentInParent<Canvas>();
                if (canvas != null)
                {
                    int order = canvas.sortingOrder;
                    if (order > bestCanvas || (order == bestCanvas && index > bestIndex))
                    {
                        best = go;
                        bestCanvas = order;
                        bestIndex = index;
                    }
                }
            }
            for (int i = 0; i < t.m_children.Count; i++)
            {
                Walk(t.m_children[i], world, ref index, ref best, ref bestCanvas, ref bestIndex);
            }
        }
    }
}
