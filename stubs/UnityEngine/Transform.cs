// Stand-in for the Unity engine (UnityEngine): Transform hierarchy and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent and child tree of transforms, composes local position, rotation and scale
    /// into world values through the parents' matrices, and on reparenting moves the scene link and
    /// fires activation or deactivation when the object's active state in the hierarchy changes.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NotCloned] internal Transform m_parent;
        [NotCloned] internal readonly List<Transform> m_children = new List<Transform>();

        internal Transform()
        {
        }

        internal void CopyTransform(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
            m_parent = other.m_parent;
            if (m_parent != null)
            {
                m_parent.m_children[m_parent.m_children.IndexOf(other)] = this;
            }
            m_children.AddRange(other.m_children);
            foreach (Transform c in m_children)
            {
                c.m_parent = this;
            }
        }

        internal Matrix localToWorld
        {
            get
            {
                Matrix local = Matrix.TRS(localPosition, localRotation, localScale);
                return m_parent == null ? local : m_parent.localToWorld * local;
            }
        }

        public Vector3 localPosition { get; set; } = Vector3.zero;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get
            {
                return m_parent == null ? localPosition : m_parent.localToWorld.MultiplyPoint(localPosition);
            }
            set
            {
                localPosition = m_parent == null ? value : m_parent.localToWorld.inverse.MultiplyPoint(value);
            }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        internal bool flat
        {
            get
            {
                Vector3 s = lossyScale;
                return Mathf.Abs(s.x) < 1e-4f || Mathf.Abs(s.y) < 1e-4f;
            }
        }

        /// <summary>
        /// Multiplies the local scales up the chain and ignores rotation, unlike Unity, whose
        /// lossyScale takes rotated parents into account.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform p = m_parent; p != null; p = p.m_parent)
                {
                    s = Vector3.Scale(s, p.localScale);
                }
                return s;
            }
        }


        public Vector3 TransformPoint(Vector3 p)
        {
            return localToWorld.MultiplyPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return localToWorld.inverse.MultiplyPoint(p);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null)
                {
                    t = t.m_parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent)
            {
                return;
            }
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            SceneManagement.SceneData scene = root.gameObject.m_scene;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = p;
            if (p != null)
            {
                p.m_children.Add(this);
            }
            else
            {
                gameObject.m_scene = scene;
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (UnityPlayer.s_deferMessages)
            {
                return;
            }
            if (wasActive && !isActive)
            {
                Lifecycle.Deactivate(gameObject);
            }
            else if (!wasActive && isActive)
            {
                Lifecycle.Activate(gameObject);
            }
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.m_children)
                {
                    if (!c.m_destroyed && c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.m_parent)
            {
                if (t == p)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A transform without a parent always reports 0, and SetSiblingIndex leaves it in place,
        /// unlike Unity, which tracks the order of scene root objects.
        /// </summary>
        public int GetSiblingIndex()
        {
            return m_parent == null ? 0 : m_parent.m_children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_parent == null)
            {
                return;
            }
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Mathf.Clamp(index, 0, m_parent.m_children.Count), this);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        sealed class Enumerator : IEnumerator
        {
            readonly Transform m_outer;
            int m_index = -1;

            public Enumerator(Transform outer)
            {
                m_outer = outer;
            }

            public object Current
            {
                get { return m_outer.GetChild(m_index); }
            }

            public bool MoveNext()
            {
                return ++m_index < m_outer.childCount;
            }

            public void Reset()
            {
                m_index = -1;
            }
        }
    }

    public sealed class RectTransform : Transform
    {

        /// <summary>
        /// Anchors and pivot are not modelled: anchoredPosition is just localPosition, and rect is
        /// always centred on the local origin, which in Unity happens only with a centred pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Rect rect
        {
            get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); }
        }

        internal bool ContainsWorld(Vector3 world)
        {
            if (flat)
            {
                return false;
            }
            Vector3 local = InverseTransformPoint(world);
            return rect.Contains(new Vector2(local.x, local.y));
        }
    }
}
