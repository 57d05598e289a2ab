/*
 * Loads and replaces scenes from one shared instance kept alive across scene loads. Scenes can be
 * added over the current ones, replaced directly, replaced through an additive transition scene,
 * or replaced through a loading-screen prefab, each optionally after a delay run as a coroutine on
 * this persistent object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MySceneManager : MonoBehaviour
{
    public const string EVENT_REPLACE_SCENE = "event_replace_scene";

    public const string HomeScene = "0_1_HomeScene";
    public const string ChooseScene = "0_3_ChooseScene";
    public const string StoryScene = "0_2_TakePhotoScene";
    public const string LoadingPage = "LoadingPage";
    public const string ServeScene = "0_4_ServeScene";
    public const string OmeletteScene = "1_1_OmeletteScene";
    public const string CornmealScene = "1_2_CornmealScene";
    public const string FriedEggsScene = "1_3_FriedEggsScene";
    public const string WafflesScene = "1_4_WafflesScene";
    public const string CroissantScene = "1_5_CroissantScene";

    /// <summary>
    /// Starts an asynchronous unload of the named scene and returns without waiting.
    /// </summary>
    public void UnloadScene(string nextScene)
    {
        SceneManager.UnloadSceneAsync(nextScene);
    }

    /// <summary>
    /// Adds the scene over those already open; a positive delay defers the load through a
    /// coroutine.
    /// </summary>
    public void PushScene(string nextScene, float delay = 0)
    {
        if (delay > 0)
        {
            StartCoroutine(delayPushScene(nextScene, delay));
        }
        else
        {
            SceneManager.LoadSceneAsync(nextScene, LoadSceneMode.Additive);
        }
    }

    IEnumerator delayPushScene(string nextScene, float delay)
    {
        yield return new WaitForSeconds(delay);

        SceneManager.LoadSceneAsync(nextScene, LoadSceneMode.Additive);
    }
    /// <summary>
    /// Guides are removed at call time even when the load is delayed. With transition, the target
    /// goes to TransitionSceneManager's static field and the transition scene is added, which then
    /// loads the target; otherwise the target replaces all open scenes.
    /// </summary>
    public void ReplaceScene(string nextScene, float delay = 0, bool transition = false)
    {
        GuideManager.Instance.RemoveAllGuides();

        if (delay > 0)
        {
            StartCoroutine(delayReplaceScene(nextScene, delay, transition));
        }
        else
        {
            if (transition)
            {
                TransitionSceneManager.m_nextScene = nextScene;
                SceneManager.LoadSceneAsync("TransitionScene", LoadSceneMode.Additive);
            }
            else
            {
                SceneManager.LoadSceneAsync(nextScene, LoadSceneMode.Single);
            }
        }
    }

    IEnumerator delayReplaceScene(string nextScene, float delay, bool transition = true)
    {
        yield return new WaitForSeconds(delay);

        if (transition)
        {
            TransitionSceneManager.m_nextScene = nextScene;
            SceneManager.LoadSceneAsync("TransitionScene", LoadSceneMode.Additive);
        }
        else
        {
            SceneManager.LoadSceneAsync(nextScene, LoadSceneMode.Single);
        }
    }

    /// <summary>
    /// Hides the UI through Effect first; the argument order string, bool, float selects the second
    /// delayReplaceScene overload.
    /// </summary>
    public void replaceSceneNoAds(string nextScene, bool showLoading = true, float delay = 0)
    {
		Effect.DisAppearUI ();

        if (delay > 0)
        {
            StartCoroutine(delayReplaceScene(nextScene, showLoading, delay));
        }
        else
        {
            doReplaceScene(nextScene, showLoading);
        }
    }

    IEnumerator delayReplaceScene(string nextScene, bool showLoading, float delay)
    {
        yield return new WaitForSeconds(delay);

        doReplaceScene(nextScene, showLoading);
    }

    /// <summary>
    /// Announces the change through EVENT_REPLACE_SCENE, then spawns the loading prefab to load
    /// nextScene after 0.5 seconds, running its coroutine on that object; when it is removed,
    /// EventHelper gets the scene name.
    /// </summary>
    void doReplaceScene(string nextScene, bool showLoading)
    {
        Messenger.DispatchEvent(EVENT_REPLACE_SCENE);

        GameObject loadScene = Instantiate(Resources.Load<GameObject>("LoadingScene"));
        LoadingScene loading = loadScene.GetComponent<LoadingScene>();
        loading.delay = 0.5f;
        loading.isAutoLoad = true;
        loading.IsShowLoading = showLoading;
        loading.nextScene = nextScene;
        loading.StartCoroutine(loading.ShowLoading());
        loading.OnRemoved += () => {
            EventHelper.sendEventByScene(nextScene);
        };
    }

    static MySceneManager m_instance;
    /// <summary>
    /// Creates a host object on first use; AddComponent runs Awake at once, which records the
    /// instance and keeps it across loads.
    /// </summary>
    public static MySceneManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject obj = new GameObject("[MySceneManager]");
                return obj.AddComponent<MySceneManager>();
            }
            else
            {
                return m_instance;
            }
        }
    }

    void Awake()
    {
        // A later copy destroys itself so only the first instance stays.
        if (m_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        m_instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
