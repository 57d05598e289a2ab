// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;

        public bool isDone
        {
            get { return m_done; }
        }

        internal void Complete()
        {
            m_done = true;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait
        {
            None,
            Frame,
            Seconds,
            EndOfFrame,
            Condition
        }

        readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal readonly string m_methodName;
        Wait m_wait;
        int m_frame;
        double m_until;
        Func<bool> m_condition;
        bool m_running;
        internal bool m_finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_owner = owner;
            m_methodName = methodName;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_finished = true;
            m_owner.m_coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (m_finished || m_running)
            {
                return false;
            }
            switch (m_wait)
            {
                case Wait.Frame:
                    return !endOfFrame && Time.frameCount > m_frame;
                case Wait.Seconds:
                    return !endOfFrame && Time.frameCount > m_frame && Time.s_time + 1e-6 >= m_until;
                case Wait.EndOfFrame:
                    return endOfFrame;
                case Wait.Condition:
                    return !endOfFrame && Time.frameCount > m_frame && m_condition();
            }
            return false;
        }

        internal void Step()
        {
            m_running = true;
            try
            {
                while (!m_finished)
                {
                    IEnumerator top = m_stack.Peek();
                    bool more;
                    try
                    {
                        more = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        UnityPlayer.ReportException(e);
                        Stop();
                        return;
                    }
                    if (m_finished)
                    {
                        return;
                    }
                    if (!more)
                    {
                        m_stack.Pop();
                        if (m_stack.Count == 0)
                        {
                            Stop();
                            return;
                        }
                        continue;
                    }
                    if (Schedule(top.Current))
                    {
                        return;
                    }
                }
            }
            finally
            {
                m_running = false;
            }
        }

        bool Schedule(object current)
        {
            m_frame = Time.frameCount;
            if (current is WaitForSeconds)
            {
                m_wait = Wait.Seconds;
                m_until = Time.s_time + ((WaitForSeconds)current).m_Seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                m_wait = Wait.EndOfFrame;
            }
            else if (current is Coroutine)
            {
                Coroutine other = (Coroutine)current;
                m_wait = Wait.Condition;
                m_condition = () => other.m_finished;
                if (other.m_finished)
                {
                    return false;
                }
            }
            else if (current is AsyncOperation)
            {
                AsyncOperation op = (AsyncOperation)current;
                m_wait = Wait.Condition;
                m_condition = () => op.isDone;
                if (op.isDone)
                {
                    m_wait = Wait.Frame;
                }
            }
            else if (current is CustomYieldInstruction)
            {
                CustomYieldInstruction custom = (CustomYieldInstruction)current;
                m_wait = Wait.Condition;
                m_condition = () => !custom.keepWaiting;
            }
            else if (current is IEnumerator)
            {
                m_stack.Push((IEnumerator)current);
                return false;
            }
            else
            {
                m_wait = Wait.Frame;
            }
            return true;
        }
    }
}
