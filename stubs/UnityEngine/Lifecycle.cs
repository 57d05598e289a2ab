// Stand-in for the Unity engine (UnityEngine): the messages Unity sends to MonoBehaviours, found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        internal static MethodInfo Message(Type type, string name)
        {
            Dictionary<string, MethodInfo> table;
            if (!s_messages.TryGetValue(type, out table))
            {
                table = new Dictionary<string, MethodInfo>();
                s_messages[type] = table;
            }
            MethodInfo m;
            if (!table.TryGetValue(name, out m))
            {
                m = FindMethod(type, name, 0);
                table[name] = m;
            }
            return m;
        }

        internal static bool Has(MonoBehaviour mb, string name)
        {
            return Message(mb.GetType(), name) != null;
        }

        internal static void Send(MonoBehaviour mb, string name)
        {
            MethodInfo m = Message(mb.GetType(), name);
            if (m == null)
            {
                return;
            }
            object result;
            try
            {
                result = m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                UnityPlayer.ReportException(e.InnerException);
                return;
            }
            if (result is IEnumerator && mb.m_gameObject.activeInHierarchy)
            {
                mb.StartCoroutine((IEnumerator)result);
            }
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null)
            {
                if (c is Behaviour && ((Behaviour)c).m_enabled)
                {
                    ((Behaviour)c).OnEngineEnable();
                }
                return;
            }
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_enabled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
            {
                Enable(mb);
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                Awaken(mb);
                return;
            }
            if (mb.m_onEnabled)
            {
                return;
            }
            mb.m_onEnabled = true;
            Send(mb, "OnEnable");
            if (!mb.m_started)
            {
                UnityPlayer.QueueStart(mb);
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (!c.m_destroyed && go.activeInHierarchy)
                {
                    Awaken(c);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf && go.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.m_onEnabled)
                    {
                        mb.m_onEnabled = false;
                        Send(mb, "OnDisable");
                    }
                    mb.StopAllCoroutines();
                }
                else if (c is Behaviour && ((Behaviour)c).m_enabled)
                {
                    ((Behaviour)c).OnEngineDisable();
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }
    }
}
