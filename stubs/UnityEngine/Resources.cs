// Stand-in for the Unity engine (UnityEngine): Resources reads prefabs and materials from Resources/<path>.json
// beside the program; sprites, textures and audio clips are blank placeholders named after their path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;

        public Object asset
        {
            get { return m_asset; }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        internal static void Reset()
        {
            s_assets.Clear();
        }

        static string AssetFile(string path)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string key = type.Name + ":" + path;
            Object cached;
            if (s_assets.TryGetValue(key, out cached) && !Object.IsNull(cached))
            {
                return cached;
            }
            Object asset = Create(path, type);
            if (asset != null)
            {
                s_assets[key] = asset;
            }
            return asset;
        }

        static Object Create(string path, Type type)
        {
            // These three types get a placeholder for any path, even one with no asset behind it.
            // Unity returns null when nothing is found at the path.
            if (type == typeof(Sprite))
            {
                return Sprite.Placeholder(path);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return Texture2D.Placeholder(path);
            }
            if (type == typeof(AudioClip))
            {
                return AudioClip.Placeholder(path);
            }
            string file = AssetFile(path);
            if (!File.Exists(file))
            {
                return null;
            }
            Object asset = Prefab.LoadAsset(path, File.ReadAllText(file));
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            ResourceRequest request = new ResourceRequest();
            request.m_asset = Load<T>(path);
            request.Complete();
            return request;
        }

        /// <summary>
        /// Unity loads every asset of type T in the folder at path. This stub loads only an asset
        /// at path itself, so the array holds at most one.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            T asset = Load<T>(path);
            return asset != null ? new T[] { asset } : new T[0];
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
