// Stand-in for the Unity engine (UnityEngine): audio clips and sources that keep time but make no sound.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        internal static AudioClip Placeholder(string name)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = 1f;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        double m_startTime = double.NegativeInfinity;
        bool m_playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get
            {
                return m_playing && clip != null && isActiveAndEnabled && (loop || Time.s_time - m_startTime < clip.length);
            }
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

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayOneShot(oneShot, 1f);
        }

        /// <summary>
        /// Does nothing in this stub and leaves isPlaying as it was, unlike Unity, which plays the
        /// clip once at the source volume times volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
        }

        internal override void OnEngineEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        internal override void OnEngineDisable()
        {
            m_playing = false;
        }
    }
}
