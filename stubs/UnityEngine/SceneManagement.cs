// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by code the host registers
// under each scene's name through UnityPlayer.RegisterScene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {

        internal static readonly SceneData s_dontDestroy = new SceneData("DontDestroyOnLoad");

        internal readonly string m_name;
        internal bool m_loaded = true;

        internal SceneData(string name)
        {
            m_name = name;
        }
    }

    public struct Scene
    {
        readonly SceneData m_data;

        internal Scene(SceneData data)
        {
            m_data = data;
        }

        public string name
        {
            get { return m_data != null ? m_data.m_name : null; }
        }

    }

    public static class SceneManager
    {
        sealed class Load
        {
            public string name;
            public LoadSceneMode mode;
            public bool unload;
            public AsyncOperation operation;
        }

        internal static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly List<Load> s_pending = new List<Load>();
        static readonly List<SceneData> s_loaded = new List<SceneData>();
        static SceneData s_active = new SceneData("");
        internal static SceneData s_targetScene = s_active;

        public static Scene GetActiveScene()
        {
            return new Scene(s_active);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue(sceneName, mode, false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Queue(sceneName, mode, false);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // Unloading the last loaded scene is let through in this stub. Unity does not allow
            // unloading the last loaded scene.
            if (!s_loaded.Exists(s => s.m_name == sceneName))
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            return Queue(sceneName, LoadSceneMode.Additive, true);
        }

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode, bool unload)
        {
            if (!unload && !s_builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            Load load = new Load { name = sceneName, mode = mode, unload = unload, operation = new AsyncOperation() };
            s_pending.Add(load);
            return load.operation;
        }

        internal static void ProcessLoads()
        {
            while (s_pending.Count > 0)
            {
                Load load = s_pending[0];
                s_pending.RemoveAt(0);
                if (load.unload)
                {
                    foreach (SceneData scene in s_loaded.FindAll(s => s.m_name == load.name))
                    {
                        Unload(scene);
                    }
                }
                else
                {
                    Build(load.name, load.mode);
                }
                load.operation.Complete();
            }
        }

        static void Build(string sceneName, LoadSceneMode mode)
        {
            SceneData scene = new SceneData(sceneName);
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in s_loaded.ToArray())
                {
                    Unload(old);
                }
                Unload(s_active);
                s_active = scene;
            }
            s_loaded.Add(scene);
            SceneData previous = s_targetScene;
            s_targetScene = scene;
            try
            {
                UnityPlayer.Build(s_builders[sceneName]);
            }
            finally
            {
                s_targetScene = mode == LoadSceneMode.Single ? scene : previous;
            }
        }

        static void Unload(SceneData scene)
        {
            scene.m_loaded = false;
            s_loaded.Remove(scene);
            foreach (GameObject go in UnityPlayer.AllObjects())
            {
                if (!go.m_destroyed && go.transform.m_parent == null && go.m_scene == scene)
                {
                    go.DestroyNow();
                }
            }
            if (scene == s_active && s_loaded.Count > 0)
            {
                s_active = s_loaded[0];
                s_targetScene = s_active;
            }
        }

        internal static void Reset()
        {
            s_builders.Clear();
            s_pending.Clear();
            s_loaded.Clear();
            s_active = new SceneData("");
            s_targetScene = s_active;
        }
    }
}
