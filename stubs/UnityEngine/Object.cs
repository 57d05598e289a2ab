// Stand-in for the Unity engine (UnityEngine): Object with fake null, deferred Destroy and Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }

    public class Object
    {
        static int s_nextId;

        [NotCloned] internal bool m_destroyed;
        [NotCloned] int m_instanceID = ++s_nextId;
        string m_name = "";

        public HideFlags hideFlags { get; set; }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && m_destroyed);
        }

        public override int GetHashCode()
        {
            return m_instanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            UnityPlayer.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so any object is marked destroyed. Unity
        /// refuses to destroy an asset unless it is true, and logs an error instead.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj))
            {
                return;
            }
            obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            m_destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.m_scene = SceneManagement.SceneData.s_dontDestroy;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Prefab.Clone(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_instanceID = ++s_nextId;
            copy.m_destroyed = false;
            copy.name = name + "(Clone)";
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class NotClonedAttribute : Attribute
    {
    }
}
