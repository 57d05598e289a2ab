// Stand-in for the Unity engine (UnityEngine): GameObject, its components and activation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NotCloned] internal readonly List<Component> m_components = new List<Component>();
        [NotCloned] internal bool m_activeSelf = true;
        [NotCloned] internal SceneManagement.SceneData m_scene;
        [NotCloned] internal bool m_isAsset;
        [NotCloned] internal long m_order;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_isAsset = asset;
            m_components.Add(new Transform());
            m_components[0].m_gameObject = this;
            if (!asset)
            {
                m_scene = SceneManagement.SceneManager.s_targetScene;
                UnityPlayer.Register(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is stored in this stub, unlike Unity, which accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || m_isAsset)
                {
                    return false;
                }
                Transform t = transform;
                while (t != null)
                {
                    if (!t.gameObject.m_activeSelf)
                    {
                        return false;
                    }
                    t = t.m_parent;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed)
            {
                return;
            }
            bool parentActive = transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy;
            m_activeSelf = value;
            if (!parentActive || m_isAsset || UnityPlayer.s_deferMessages)
            {
                return;
            }
            if (value)
            {
                Lifecycle.Activate(this);
            }
            else
            {
                Lifecycle.Deactivate(this);
            }
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return transform;
            }
            if (type == typeof(RectTransform))
            {
                return transform is RectTransform ? transform : ReplaceTransform();
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (activeInHierarchy && !UnityPlayer.s_deferMessages)
            {
                Lifecycle.Awaken(c);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        RectTransform ReplaceTransform()
        {
            Transform old = transform;
            RectTransform rt = new RectTransform();
            rt.m_gameObject = this;
            rt.CopyTransform(old);
            m_components[0] = rt;
            old.m_destroyed = true;
            return rt;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            GameObject go = t.gameObject;
            if (go.m_destroyed || (!includeInactive && !go.m_activeSelf))
            {
                return;
            }
            foreach (Component c in go.m_components)
            {
                if (!c.m_destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            for (int i = 0; i < t.m_children.Count; i++)
            {
                Collect(t.m_children[i], includeInactive, list);
            }
        }

        /// <summary>
        /// Inactive objects and disabled components on the way up are not skipped in this stub,
        /// unlike Unity's default GetComponentInParent, which looks only at active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            Transform t = transform;
            while (t != null)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !(c is Object && IsNull((Object)(object)c)))
                {
                    return c;
                }
                t = t.m_parent;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in UnityPlayer.AllObjects())
            {
                if (go.name != first || !go.activeInHierarchy || (rooted && go.transform.m_parent != null))
                {
                    continue;
                }
                Transform found = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined simply gives null in this stub, unlike Unity, which throws for
        /// an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in UnityPlayer.AllObjects())
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Lifecycle.Deactivate(this);
            }
            DestroyTree(transform);
            Transform t = transform;
            if (t.m_parent != null)
            {
                t.m_parent.m_children.Remove(t);
                t.m_parent = null;
            }
        }

        static void DestroyTree(Transform t)
        {
            GameObject go = t.gameObject;
            for (int i = t.m_children.Count - 1; i >= 0; i--)
            {
                DestroyTree(t.m_children[i]);
            }
            for (int i = go.m_components.Count - 1; i >= 0; i--)
            {
                Component c = go.m_components[i];
                if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && !c.m_destroyed)
                {
                    Lifecycle.Send((MonoBehaviour)c, "OnDestroy");
                }
                c.m_destroyed = true;
            }
            go.m_destroyed = true;
            UnityPlayer.Unregister(go);
        }
    }
}
