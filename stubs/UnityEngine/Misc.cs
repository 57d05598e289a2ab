// Stand-in for the Unity engine (UnityEngine): particle systems that keep time but draw nothing, the WWW
// loader (local files; art is a blank placeholder) and the Android bridge class, which answers defaults.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class ParticleSystem : Behaviour
    {
        double m_startTime;
        bool m_playing;

        public bool playOnAwake { get; set; } = true;
        public bool loop { get; set; }
        public float duration { get; set; } = 1f;

        public bool isPlaying
        {
            get { return m_playing && (loop || Time.s_time - m_startTime < duration); }
        }

        public bool isStopped
        {
            get { return !isPlaying; }
        }

        public void Play()
        {
            m_playing = true;
            m_startTime = Time.s_time;
        }

        public void Stop()
        {
            m_playing = false;
        }

        internal override void OnEngineEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_url;
        readonly int m_frame;

        public WWW(string url)
        {
            m_url = url;
            m_frame = Time.frameCount;
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public bool isDone
        {
            get { return Time.frameCount > m_frame; }
        }

        /// <summary>
        /// A load never fails in this stub, so error is always null, unlike Unity, which gives a
        /// message when the request fails.
        /// </summary>
        public string error
        {
            get { return null; }
        }

        public Texture2D texture
        {
            get { return Texture2D.Placeholder(m_url); }
        }

        public Texture2D textureNonReadable
        {
            get { return texture; }
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public T GetStatic<T>(string fieldName)
        {
            // Always gives the type's default in this stub, unlike Unity, which reads the static
            // field from the Java class on Android.
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
