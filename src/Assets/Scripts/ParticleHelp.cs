/*
 * On start, gives any attached Particle2DSystem the first entry of textures (when the array is
 * non-empty) and reads the system's default duration. Each frame, it then adds elapsed time to
 * m_timer until that duration is reached.
 */
using UnityEngine;
using DG.Tweening;

public class ParticleHelp : MonoBehaviour
{
    // Use this for initialization
    public Texture[] textures;
	void Start () {
		if(this.gameObject.GetComponent<Particle2DSystem>() && textures.Length > 0)
			this.gameObject.GetComponent<Particle2DSystem>().configValues.texture = textures[0];

        m_timer = 0;
        m_duration = this.gameObject.GetComponent<Particle2DSystem>().configValues.defaultDuration;
	}
    float m_timer;
    float m_duration;

	// Update is called once per frame
	void Update () 
    {
        // Time is added only while m_timer is below the duration, so the timer can pass it by at
        // most one frame's delta.
        if (m_timer < m_duration)
        {
            m_timer += Time.deltaTime;
        }
	}
}
