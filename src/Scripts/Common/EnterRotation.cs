/*
 * Moves the object along a circular arc around a centre point. Init sets the sweep in radians, the
 * angular speed, the centre and the radius, and Play restarts the angle at 0. Each frame advances
 * the angle by speed times deltaTime, and movement stops once the sweep is reached.
 */
using UnityEngine;

public class EnterRotation : MonoBehaviour
{
    float m_sweep;
    float m_angleVelocity;
    Vector3 m_center;
    float m_radius;
    float m_angle;
    bool m_playing;

    public void Init(float sweepRad, float angleVelocity, Vector3 center, float radius)
    {
        m_sweep = sweepRad;
        m_angleVelocity = angleVelocity;
        m_center = center;
        m_radius = radius;
    }

    public void Play()
    {
        m_angle = 0;
        m_playing = true;
    }

    void Update()
    {
        if (!m_playing)
        {
            return;
        }
        // The angle is clamped to the sweep. For example, a speed of π per second and a sweep of
        // π/2 reach the end after 0.5 seconds.
        m_angle = Mathf.Min(m_angle + m_angleVelocity * Time.deltaTime, m_sweep);
        // Angle 0 places the object radius units along +x from the centre, and the angle grows
        // counter-clockwise.
        transform.position = m_center + new Vector3(Mathf.Cos(m_angle), Mathf.Sin(m_angle), 0) * m_radius;
        // Playing ends on the frame that reaches the sweep, leaving the object at the arc's end.
        m_playing = m_angle < m_sweep;
    }
}
