// Stand-in for the Unity engine (UnityEngine): 2D colliders and point queries, without a physics simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// In this stub the base collider's bounds are a zero-size box at the transform position.
        /// Unity returns the world bounds of the collider's real shape. So a collider type without
        /// its own override overlaps only the exact point where it sits.
        /// </summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        public virtual bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }

        internal bool live
        {
            get { return isActiveAndEnabled; }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get { return SpriteRenderer.WorldBounds(transform, Vector3.zero, size); }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            if (transform.flat)
            {
                return false;
            }
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            Rect r = new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y);
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;

        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            // This overload searches every layer in this stub. Unity's default mask is
            // Physics2D.DefaultRaycastLayers, which skips colliders on the Ignore Raycast layer.
            return OverlapPointAll(point, AllLayers);
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Collider2D c in AllColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point))
                {
                    hits.Add(c);
                }
            }
            hits.Sort(CompareDepth);
            return hits.ToArray();
        }

        internal static List<Collider2D> AllColliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (GameObject go in UnityPlayer.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    Collider2D col = c as Collider2D;
                    if (col != null && col.live)
                    {
                        list.Add(col);
                    }
                }
            }
            return list;
        }

        internal static int CompareDepth(Collider2D a, Collider2D b)
        {
            int z = a.transform.position.z.CompareTo(b.transform.position.z);
            if (z != 0)
            {
                return z;
            }
            return CompareTop(a, b);
        }

        internal static int CompareTop(Collider2D a, Collider2D b)
        {
            Renderer ra = a.GetComponent<Renderer>();
            Renderer rb = b.GetComponent<Renderer>();
            long ka = ra != null ? ra.SortKey : long.MinValue;
            long kb = rb != null ? rb.SortKey : long.MinValue;
            if (ka != kb)
            {
                return kb.CompareTo(ka);
            }
            return b.gameObject.m_order.CompareTo(a.gameObject.m_order);
        }
    }
}
