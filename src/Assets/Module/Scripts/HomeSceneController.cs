/*
 * Home page controller that, after the base page setup, sends UI clicks to an empty handler. When
 * the logo's show effect ends, it opens the home UI layer, scales the logo and plays a voice line.
 * It also enters the home module, moves a background light back and forth, opens an exit popup on
 * Escape, and offers DelayPlay to repeat a music track on a play/pause cycle until the object is
 * disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeSceneController : GamePageManager
{
    public GameObject m_logo;
    private ExitPopUp m_exitPop;

    public GameObject bglight;
    // Use this for initialization
    protected override void Start()
    {
        // Assigned before base.Start, so the flag is already false during the base setup.
        m_showHomeBtn = false;
        base.Start();
        m_gameUI.GetComponent<GameUIManager>().onClick = OnUIButtonClick;
        m_logo.GetComponent<UIEffect>().OnShowEnd+=()=> {
            Debug.Log("======m_logo  show finish");
            m_gameUI.GetComponent<GameUIManager>().ShowUILayer(GameUIManager.GameUIType.HomeUI);
            m_logo.GetComponent<ScaleEffect>().Show();
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_breakfast_food_recipe);
        };
        GameData.instance.isShowAd = false;
        // The second argument is true unless ads were removed by purchase.
        ModuleManager.Instance.EnterModule("food1.0_home",!PluginManager.Instance.IsAdRemovedByIAP);
        if (bglight)
        {
            // Moves the light 1 unit left over 5 s and back, forever (-1 loops, Yoyo).
            bglight.transform.DOMoveX(bglight.transform.position.x - 1, 5).SetLoops(-1,LoopType.Yoyo) ;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A new popup is created only while m_exitPop does not refer to one.
            if (m_exitPop == null)
            {
                m_exitPop = ExitPopUp.CreateAlert();
            }
        }
    }
    void OnDisable()
    {
        // Ends any DoDelayPlay loop that is running.
        StopAllCoroutines();
    }

    void OnUIButtonClick(GameObject go)
    {

    }

    public void DelayPlay(float playtime,float pausetime,string path)
    {
        // For example, DelayPlay(3, 2, path) plays for 3 s, stops, waits 2 s and repeats; a pause
        // of 0.01 s or less plays the track once.
        if (pausetime > 0.01f)
        {
            StartCoroutine(DoDelayPlay(playtime, pausetime, path));
        }
        else
        {
            PlayMusic(path);
        }
    }
    IEnumerator DoDelayPlay(float playtime, float pausetime, string path)
    {
        while (true)
        {
            PlayMusic(path);

            yield return new WaitForSeconds(playtime);
            StopMusic(path);
            yield return new WaitForSeconds(pausetime);
        }
    }
    void PlayMusic(string path)
    {
        AudioManager.Instance.PlayMusic(path);
    }
    void StopMusic(string path)
    {
        AudioManager.Instance.StopMusicByPath(path);
    }
}
