/*
 * Inside the additively loaded transition scene, fades the background sprite to 0.8 alpha and, 0.2
 * seconds later, loads the scene named in static m_nextScene, replacing every open scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using DG.Tweening;

public class TransitionSceneManager : MonoBehaviour
{
    public GameObject m_bgSprite;
    public static string m_nextScene;
    public float m_duration = 1f;

    void Start()
    {
        m_bgSprite.GetComponent<SpriteRenderer>().DOFade(0.8f, m_duration);
        StartCoroutine("GoNext");
    }

    void Update()
    {

    }

    IEnumerator GoNext()
    {
        yield return new WaitForSeconds(0.2f);
        if (!string.IsNullOrEmpty(m_nextScene))
        {
            SceneManager.LoadSceneAsync(m_nextScene);
        }
    }
}
