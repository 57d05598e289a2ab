/*
 * Clears the screen to white, plays bg if it is set, and replaces the scene with the home scene
 * when PluginManager's network check calls back; on disable it stops all audio if bg was set.
 */
using UnityEngine;


public class LaunchScene : MonoBehaviour
{
    public AudioClip bg;

    void Awake()
    {
        GL.Clear(true, true, Color.white);
    }

    void Start()
    {
        if (bg)
        {
            AudioManager.Instance.PlayMusic(bg, 1, true, false);
        }

        PluginManager.Instance.AddNetworkCheckCallBack((obj) =>
        {
            MySceneManager.Instance.ReplaceScene("0_1_HomeScene", 5f, false);
        });
    }

    void Update()
    {
    }

    void OnDisable()
    {
        if (bg)
        {
            AudioManager.Instance.StopAll();
        }
    }
}
