/*
 * Full-screen input blocker instantiated from the "BlockLayer" resource. Each instance records
 * itself in Awake as the static current one, and Remove destroys that instance either immediately
 * or after a delay via Invoke.
 */
using UnityEngine;

public class BlockLayer : MonoBehaviour
{
    private static BlockLayer m_instance;

    private void Awake()
    {
        m_instance = this;
    }

    public static void Show()
    {
        Instantiate(Resources.Load<BlockLayer>("BlockLayer"));
    }

    public static void Remove(float delay = 0)
    {
        if (m_instance)
        {
            if (delay > 0)
            {
                m_instance.Invoke("Dispose", delay);
            }
            else
            {
                m_instance.Dispose();
            }
        }
    }

    public void Dispose()
    {
        Destroy(m_instance.gameObject);
        m_instance = null;
    }
}
