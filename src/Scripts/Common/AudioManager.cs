/*
 * Plays and stops audio through one persistent manager object. Background music uses a dedicated
 * source. Looping or named tracks keep one reusable child source per key, held in a dictionary.
 * One-off sound effects get a fresh child source that is destroyed after the clip ends. All child
 * sources hang under the manager, so they share its lifetime across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    static AudioManager m_instance;

    AudioSource m_bgSource;
    Dictionary<string, AudioSource> m_music = new Dictionary<string, AudioSource>();

    public static AudioManager Instance
    {
        get
        {
            // AddComponent runs Awake at once, and Awake assigns m_instance, so the return below
            // is not null.
            if (m_instance == null)
            {
                new GameObject("[AudioManager]").AddComponent<AudioManager>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        // A second manager destroys itself, leaving only the first instance.
        if (m_instance != null && m_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        m_instance = this;
        // The manager and its child sources survive scene loads.
        DontDestroyOnLoad(gameObject);
        m_bgSource = gameObject.AddComponent<AudioSource>();
        m_bgSource.playOnAwake = false;
    }

    public float bgMusicVolume
    {
        get { return m_bgSource.volume; }
        set { m_bgSource.volume = value; }
    }

    public void PlayBgMusic(AudioClip clip, bool loop = true)
    {
        // Re-requesting the clip already playing does nothing, so the track does not restart. A
        // null clip is ignored.
        if (clip == null || (m_bgSource.clip == clip && m_bgSource.isPlaying))
        {
            return;
        }
        m_bgSource.clip = clip;
        m_bgSource.loop = loop;
        m_bgSource.Play();
    }

    public void PlayMusic(AudioClip clip, float volume = 1f, bool loop = true, bool restart = false)
    {
        if (clip != null)
        {
            // Keyed by clip name, so two clips with the same name share one source.
            Play(clip.name, clip, volume, loop, restart);
        }
    }

    public void PlayMusic(string path, float volume = 1f, bool loop = true, bool restart = false)
    {
        if (!string.IsNullOrEmpty(path))
        {
            Play(path, Resources.Load<AudioClip>(path), volume, loop, restart);
        }
    }

    /// <summary>
    /// Same as the other string overload, with the loop flag placed before volume.
    /// </summary>
    public void PlayMusic(string path, bool looping, float volume = 1f)
    {
        PlayMusic(path, volume, looping);
    }

    void Play(string key, AudioClip clip, float volume, bool loop, bool restart)
    {
        AudioSource source;
        // Creates a source when the key is new or its source was destroyed. An existing source
        // that is playing is left alone unless restart is true.
        if (!m_music.TryGetValue(key, out source) || source == null)
        {
            source = NewSource(key);
            m_music[key] = source;
        }
        else if (source.isPlaying && !restart)
        {
            return;
        }
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.Play();
    }

    public void StopMusicByPath(string path)
    {
        AudioSource source;
        if (path != null && m_music.TryGetValue(path, out source) && source != null)
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Stopping coroutines also cancels delayed sound effects still waiting. Keyed sources stay in
    /// the dictionary for reuse. The background source is stopped only when the flag is true, and
    /// its clip is cleared so the next PlayBgMusic call plays even the same clip.
    /// </summary>
    public void StopAll(bool resetMusicPlayedTime = true)
    {
        StopAllCoroutines();
        foreach (AudioSource source in m_music.Values)
        {
            if (source != null)
            {
                source.Stop();
            }
        }
        if (resetMusicPlayedTime)
        {
            m_bgSource.Stop();
            m_bgSource.clip = null;
        }
    }

    public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        // A positive delay replays this method later with zero delay.
        if (delay > 0f)
        {
            StartCoroutine(DelayPlay(path, volume, delay));
            return;
        }
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (clip == null)
        {
            return;
        }
        AudioSource source = NewSource(path);
        source.clip = clip;
        source.volume = volume;
        source.Play();
        // The temporary source object is destroyed after clip.length seconds, when the clip has
        // finished.
        Destroy(source.gameObject, clip.length);
    }

    IEnumerator DelayPlay(string path, float volume, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlaySoundEffect(path, volume);
    }

    /// <summary>
    /// The key becomes the child object's name.
    /// </summary>
    AudioSource NewSource(string key)
    {
        GameObject go = new GameObject(key);
        go.transform.SetParent(transform);
        AudioSource source = go.AddComponent<AudioSource>();
        source.playOnAwake = false;
        return source;
    }
}
