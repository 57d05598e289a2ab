// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour with coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NotCloned] internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        internal override void DestroyNow()
        {
            if (m_destroyed)
            {
                return;
            }
            // Destroying the Transform destroys the whole game object in this stub, unlike Unity,
            // which refuses to destroy a Transform component and logs an error.
            if (this is Transform)
            {
                m_gameObject.DestroyNow();
                return;
            }
            MonoBehaviour mb = this as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_onEnabled)
                {
                    mb.m_onEnabled = false;
                    Lifecycle.Send(mb, "OnDisable");
                }
                mb.StopAllCoroutines();
                if (mb.m_awoken)
                {
                    Lifecycle.Send(mb, "OnDestroy");
                }
            }
            else if (this is Behaviour)
            {
                ((Behaviour)this).OnEngineDisable();
            }
            m_destroyed = true;
            m_gameObject.m_components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [NotCloned] internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (m_gameObject == null || !m_gameObject.activeInHierarchy || UnityPlayer.s_deferMessages)
                {
                    return;
                }
                if (this is MonoBehaviour)
                {
                    MonoBehaviour mb = (MonoBehaviour)this;
                    if (value)
                    {
                        Lifecycle.Enable(mb);
                    }
                    else if (mb.m_onEnabled)
                    {
                        mb.m_onEnabled = false;
                        Lifecycle.Send(mb, "OnDisable");
                    }
                }
                else if (value)
                {
                    OnEngineEnable();
                }
                else
                {
                    OnEngineDisable();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_enabled && !m_destroyed && m_gameObject.activeInHierarchy; }
        }

        internal virtual void OnEngineEnable()
        {
        }

        internal virtual void OnEngineDisable()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NotCloned] internal bool m_awoken;
        [NotCloned] internal bool m_started;
        [NotCloned] internal bool m_onEnabled;
        [NotCloned] internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();


        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            System.Reflection.MethodInfo m = Lifecycle.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, value == null ? null : new object[] { value });
            return StartCoroutine(routine, methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine, methodName);
            m_coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in m_coroutines.ToArray())
            {
                if (co.m_methodName == methodName)
                {
                    co.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_coroutines.ToArray())
            {
                co.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            UnityPlayer.AddInvoke(this, methodName, time, -1f);
        }

    }
}
