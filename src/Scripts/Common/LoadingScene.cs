/*
 * Shows a loading object, waits delay seconds, optionally loads nextScene asynchronously, and then
 * destroys itself and raises OnRemoved. ShowLoading must be run as a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public float delay;
    public bool isAutoLoad = true;
    public bool IsShowLoading = true;
    public string nextScene;
    public GameObject loading;

    public event Action OnRemoved;

    public IEnumerator ShowLoading()
    {
        // Keeps this object alive across the scene load so the coroutine can finish.
        DontDestroyOnLoad(gameObject);
        loading.SetActive(IsShowLoading);
        yield return new WaitForSeconds(delay);
        if (isAutoLoad)
        {
            // Waits until the async load completes before destroying and notifying.
            yield return SceneManager.LoadSceneAsync(nextScene);
        }
        Destroy(gameObject);
        if (OnRemoved != null)
        {
            OnRemoved();
        }
    }
}
