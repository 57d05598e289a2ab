// Stand-in for the Unity engine (UnityEngine.UI): canvas, graphics and the controls the game's scenes use.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Minimal UI controls that keep their values and raise their events on pointer clicks and
    /// drags, without drawing or layout.
    /// </summary>
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(1024f, 768f);
    }

    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public Material material { get; set; }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = sprite.rect.size;
            }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : MonoBehaviour
    {
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly System.Collections.Generic.List<Toggle> m_toggles = new System.Collections.Generic.List<Toggle>();

    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool m_isOn;
        ToggleGroup m_group;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_group; }
            set
            {
                if (m_group != null)
                {
                    m_group.m_toggles.Remove(this);
                }
                m_group = value;
                if (value != null)
                {
                    value.m_toggles.Add(this);
                }
            }
        }

        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn == value)
                {
                    return;
                }
                m_isOn = value;
                if (value && m_group != null)
                {
                    foreach (Toggle other in m_group.m_toggles.ToArray())
                    {
                        if (other != this)
                        {
                            other.isOn = false;
                        }
                    }
                }
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // A toggle that is on and in a group ignores the click, as if the group's
            // allowSwitchOff were always false; this stub has no such setting.
            if (!isActiveAndEnabled || (m_isOn && group != null))
            {
                return;
            }
            isOn = !m_isOn;
        }
    }

    public class Slider : Selectable
    {
        float m_value;

        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float value
        {
            get { return m_value; }
            set
            {
                // Always clamps to 0..1, since there are no minValue, maxValue or wholeNumbers
                // here, so normalizedValue equals value.
                float v = Mathf.Clamp01(value);
                if (v != m_value)
                {
                    m_value = v;
                    onValueChanged.Invoke(v);
                }
            }
        }

        public float normalizedValue
        {
            get { return m_value; }
            set { this.value = value; }
        }
    }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content { get; set; }
        public bool vertical { get; set; } = true;

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null)
            {
                return;
            }
            Vector3 a = transform.InverseTransformPoint(ScreenToWorld(eventData.position - eventData.delta));
            Vector3 b = transform.InverseTransformPoint(ScreenToWorld(eventData.position));
            Vector2 d = b - a;
            // Moves the content by exactly the drag distance, with none of the bounds, elasticity
            // or inertia that Unity's ScrollRect has.
            content.anchoredPosition += new Vector2(d.x, vertical ? d.y : 0f);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        static Vector3 ScreenToWorld(Vector2 screen)
        {
            Camera cam = Camera.main;
            return cam != null ? cam.ScreenToWorldPoint(screen) : (Vector3)screen;
        }
    }
}
