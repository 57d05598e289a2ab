/*
 * Global string-keyed event bus. Each key holds one combined delegate, and dispatch invokes it
 * only when its type matches the call's argument shape. Listeners added for a key are called
 * together in the order they were added. Removing the last listener drops the key.
 */
using System;
using System.Collections.Generic;

public static class Messenger
{
    static readonly Dictionary<string, Delegate> m_listeners = new Dictionary<string, Delegate>();

    public static void AddListener(string eventType, Action handler)
    {
        Add(eventType, handler);
    }

    public static void AddListener<T>(string eventType, Action<T> handler)
    {
        Add(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        Remove(eventType, handler);
    }

    public static void RemoveListener<T>(string eventType, Action<T> handler)
    {
        Remove(eventType, handler);
    }

    public static void DispatchEvent(string eventType)
    {
        Delegate d;
        if (m_listeners.TryGetValue(eventType, out d))
        {
            // A key registered with Action<T> is not an Action, so a parameterless dispatch on
            // that key calls nothing.
            Action handler = d as Action;
            if (handler != null)
            {
                handler();
            }
        }
    }

    public static void DispatchEvent<T>(string eventType, T arg)
    {
        Delegate d;
        if (m_listeners.TryGetValue(eventType, out d))
        {
            // The type must match exactly. For example, a handler added as Action<int> is skipped
            // by DispatchEvent<long>.
            Action<T> handler = d as Action<T>;
            if (handler != null)
            {
                handler(arg);
            }
        }
    }

    static void Add(string eventType, Delegate handler)
    {
        Delegate d;
        m_listeners.TryGetValue(eventType, out d);
        // Combine with an absent, null entry yields the handler alone. Adding a handler of a
        // different delegate type to an existing key throws ArgumentException.
        m_listeners[eventType] = Delegate.Combine(d, handler);
    }

    static void Remove(string eventType, Delegate handler)
    {
        Delegate d;
        if (!m_listeners.TryGetValue(eventType, out d))
        {
            return;
        }
        // Removes the last matching occurrence only, so a handler added twice needs two removals.
        d = Delegate.Remove(d, handler);
        if (d == null)
        {
            m_listeners.Remove(eventType);
        }
        else
        {
            m_listeners[eventType] = d;
        }
    }
}
