// Stand-in for the Unity engine (UnityEngine): UnityPlayer is the host's side of the headless engine. It runs
// frames of simulated time, feeds pointer and key input, registers the code that builds each scene and resets
// everything between runs. Unity itself has no such class.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class UnityPlayer
    {
        sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double time;
            public float repeat;
        }

        sealed class PendingDestroy
        {
            public Object target;
            public double time;
        }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_pendingStart = new List<MonoBehaviour>();
        static readonly List<PendingDestroy> s_destroyQueue = new List<PendingDestroy>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<string> s_log = new List<string>();
        static long s_order;
        internal static bool s_deferMessages;

        public const float DefaultFrameTime = 1f / 60f;

        public static float frameTime = DefaultFrameTime;

        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "breakfast-food-recipe");

        public static readonly List<Exception> exceptions = new List<Exception>();

        public static bool quitRequested { get; internal set; }

        public static List<string> log
        {
            get { return s_log; }
        }

        public static void RegisterScene(string sceneName, Action build)
        {
            SceneManager.s_builders[sceneName] = build;
        }

        public static void StartScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
            SceneManager.ProcessLoads();
        }

        public static void Build(Action build)
        {
            bool outer = s_deferMessages;
            s_deferMessages = true;
            int first = s_objects.Count;
            try
            {
                build();
            }
            finally
            {
                s_deferMessages = outer;
            }
            if (outer)
            {
                return;
            }
            foreach (GameObject go in s_objects.GetRange(first, s_objects.Count - first))
            {
                if (!go.m_destroyed && go.transform.m_parent == null && go.m_activeSelf)
                {
                    Lifecycle.Activate(go);
                }
            }
        }

        public static void Frame()
        {
            Frame(frameTime);
        }

        /// <summary>
        /// Runs one frame in a fixed order; unlike Unity's player loop, it sends no FixedUpdate and
        /// steps no physics.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            SceneManager.ProcessLoads();
            RunStarts();
            Input.BeginFrame();
            EventDispatcher.Process();
            ForEachBehaviour("Update");
            RunInvokes();
            RunCoroutines(false);
            ForEachBehaviour("LateUpdate");
            RunCoroutines(true);
            RunDestroys();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / frameTime - 1e-4f));
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void PointerDown(Vector2 screenPosition)
        {
            Input.Queue(Input.PointerEvent.Down, screenPosition);
        }

        public static void PointerMove(Vector2 screenPosition)
        {
            Input.Queue(Input.PointerEvent.Move, screenPosition);
        }

        public static void PointerUp()
        {
            Input.Queue(Input.PointerEvent.Up, Input.s_pending);
        }

        public static void KeyDown(KeyCode key)
        {
            Input.QueueKey(key);
        }

        public static Vector2 WorldToScreen(Vector3 world)
        {
            Camera cam = Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(world) : (Vector2)world;
        }

        public static void Reset()
        {
            for (int pass = 0; pass < 5 && s_objects.Count > 0; pass++)
            {
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (!go.m_destroyed && go.transform.m_parent == null)
                    {
                        try
                        {
                            go.DestroyNow();
                        }
                        catch (Exception e)
                        {
                            ReportException(e);
                        }
                    }
                }
            }
            s_objects.Clear();
            s_pendingStart.Clear();
            s_destroyQueue.Clear();
            s_invokes.Clear();
            s_log.Clear();
            exceptions.Clear();
            quitRequested = false;
            frameTime = DefaultFrameTime;
            Time.Reset();
            Input.Reset();
            EventDispatcher.Reset();
            SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.Reload();
            Random.Reset();
        }

        internal static void Register(GameObject go)
        {
            go.m_order = ++s_order;
            s_objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            s_objects.Remove(go);
        }

        internal static List<GameObject> AllObjects()
        {
            return new List<GameObject>(s_objects);
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            if (!s_pendingStart.Contains(mb))
            {
                s_pendingStart.Add(mb);
            }
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            s_destroyQueue.Add(new PendingDestroy { target = obj, time = Time.s_time + t });
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            s_invokes.Add(new Invocation { target = mb, method = method, time = Time.s_time + time, repeat = repeat });
        }

        internal static void ReportException(Exception e)
        {
            Debug.LogException(e);
        }

        internal static void AddLog(string line)
        {
            s_log.Add(line);
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 10 && s_pendingStart.Count > 0; guard++)
            {
                MonoBehaviour[] pending = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (MonoBehaviour mb in pending)
                {
                    if (mb.m_destroyed || mb.m_started)
                    {
                        continue;
                    }
                    if (!mb.isActiveAndEnabled)
                    {
                        continue;
                    }
                    mb.m_started = true;
                    Lifecycle.Send(mb, "Start");
                }
            }
        }

        static void ForEachBehaviour(string message)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_started && mb.m_enabled && !mb.m_destroyed && go.activeInHierarchy)
                    {
                        if (Lifecycle.Has(mb, message))
                        {
                            Lifecycle.Send(mb, message);
                        }
                    }
                }
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_invokes.ToArray())
            {
                if (inv.target.m_destroyed)
                {
                    s_invokes.Remove(inv);
                    continue;
                }
                if (Time.s_time + 1e-6 < inv.time || !s_invokes.Contains(inv))
                {
                    continue;
                }
                if (inv.repeat > 0f)
                {
                    inv.time += inv.repeat;
                }
                else
                {
                    s_invokes.Remove(inv);
                }
                System.Reflection.MethodInfo m = Lifecycle.FindMethod(inv.target.GetType(), inv.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
                    continue;
                }
                try
                {
                    m.Invoke(inv.target, null);
                }
                catch (System.Reflection.TargetInvocationException e)
                {
                    ReportException(e.InnerException);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_coroutines.Count == 0)
                    {
                        continue;
                    }
                    foreach (Coroutine co in mb.m_coroutines.ToArray())
                    {
                        if (!mb.m_destroyed && co.Ready(endOfFrame))
                        {
                            co.Step();
                        }
                    }
                }
            }
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy d in s_destroyQueue.ToArray())
            {
                if (Time.s_time + 1e-6 >= d.time)
                {
                    s_destroyQueue.Remove(d);
                    if (!Object.IsNull(d.target))
                    {
                        d.target.DestroyNow();
                    }
                }
            }
        }
    }
}
