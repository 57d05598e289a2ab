// Stand-in for the Particle2D plugin (Particle2DSystem): a 2D emitter that keeps time for its configured duration
// and removes itself when done if asked to; nothing is drawn.
using System;
using UnityEngine;

[Serializable]
public class Particle2DConfig
{
    public Texture texture;
    public float defaultDuration = 1f;
}

public class Particle2DSystem : MonoBehaviour
{
    public Particle2DConfig configValues = new Particle2DConfig();
    public string sortingLayerName = "Default";
    public int sortingOrder;
    public bool autoRemove;
    public bool playOnAwake = true;

    float m_elapsed;
    bool m_playing;

    public bool isPlaying
    {
        get { return m_playing; }
    }

    void Start()
    {
        if (playOnAwake)
        {
            Play();
        }
    }

    public void Play()
    {
        m_elapsed = 0f;
        m_playing = true;
    }

    public void Stop(bool clear = true)
    {
        m_playing = false;
        if (autoRemove)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (!m_playing)
        {
            return;
        }
        m_elapsed += Time.deltaTime;
        if (configValues.defaultDuration > 0f && m_elapsed >= configValues.defaultDuration)
        {
            Stop();
        }
    }
}
