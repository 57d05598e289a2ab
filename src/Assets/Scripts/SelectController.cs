/*
 * Drives the dish-selection screen. Start sets the scroll view's callbacks so item buttons are
 * disabled while it initializes or is dragged. It then enters the selection module with an ad
 * flag, may show the rate popup, and finally starts the scroll's own init. OnEnable resets audio,
 * plays the intro voice lines and routes GameUIManager clicks here. EnterScene handles item taps:
 * it lets RewardManager claim the tap first, accepts only one accepted tap, plays the ItemEffect,
 * and half a second later loads the scene chosen by the tapped object's name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class SelectController : MonoBehaviour
{
    public AudioClip bgMusic;
    public AudioClip bgMusic1;
    public GameObject gameUI;
    public GameObject itemScroll;

    public GameObject bglight;

    private bool m_isLock;
	void Start () 
    {
		gameUI.GetComponent<GameUIManager>().ShowButton("Btn_Home", true);
        // Buttons are turned off during init and drag and back on afterwards, so a drag that ends
        // over an item does not count as a tap.
        itemScroll.GetComponent<ScrollRectExtends>().OnInitBeginCallBack =()=>
        {
            foreach (Button btn in itemScroll.GetComponentsInChildren<Button>())
				btn.enabled = false;
        };
        itemScroll.GetComponent<ScrollRectExtends>().OnInitEndCallBack =()=>
        {
            foreach (Button btn in itemScroll.GetComponentsInChildren<Button>())
				btn.enabled = true;
        };

        itemScroll.GetComponent<ScrollRectExtends>().OnBeginDragCallBack=()=>
        {
            foreach (Button btn in itemScroll.GetComponentsInChildren<Button>())
						btn.enabled = false;
        };

        itemScroll.GetComponent<ScrollRectExtends>().OnEndDragCallBack = () =>
        {
            foreach (Button btn in itemScroll.GetComponentsInChildren<Button>())
						btn.enabled = true;
        };

        if (bglight)
        {
            // A loop count of -1 with Yoyo keeps the light drifting 1.5 units left over 5 seconds
            // and back for as long as the tween lives.
            bglight.transform.DOMoveX(bglight.transform.position.x - 1.5f, 5f).SetLoops(-1, LoopType.Yoyo);
        }


		// isShowAd is set to true by scene controllers such as CornmealController. Even then, the
		// module is entered with ads off once the ad-removal purchase is owned.
		if(GameData.instance.isShowAd)
		{
				 ModuleManager.Instance.EnterModule("food1.0_select", PluginManager.Instance.IsAdRemovedByIAP?false:true);     
		}
		else
		{
			ModuleManager.Instance.EnterModule("food1.0_select", false);     
		}

		Debug.Log("UnlockManager.instance.GetLvCompleteCount()   "+UnlockManager.instance.GetLvCompleteCount());
		// The popup is offered when the stored count is a positive multiple of 3. The count is
		// reset to 0 whether or not the popup shows, so in practice it fires each time the count
		// reaches 3.
		if(UnlockManager.instance.GetLvCompleteCount()>0&&UnlockManager.instance.GetLvCompleteCount()%3==0)
		{
			Debug.Log("调用了rate该方法！！！！！！==============================================");
			if(!UnlockManager.instance.GetRateused())
			{
				RateUsPopUp.CreateAlert();
			}
			UnlockManager.instance.ResetLvCompleteCount();
		}
		// Called after all four scroll callbacks are assigned.
		itemScroll.GetComponent<ScrollRectExtends>().InitAllReverse(-2f);
    }
	
    private void OnEnable()
    {

        AudioManager.Instance.StopAll(true);
        if (bgMusic != null)
        {
            AudioManager.Instance.PlayBgMusic(bgMusic, true);
        }

        GuideManager.Instance.RemoveAllGuides();

        AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_lets_start_beautiful_day);
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_follow_instructions, 1.0f, 4.0f);

        if (gameUI != null)
        {
            var gameUIManager = gameUI.GetComponent<GameUIManager>();
            if (gameUIManager != null)
            {
                gameUIManager.onClick = GameUINextOnClick;
            }
        }
    }

    private void OnDisable()
    {

        AudioManager.Instance.StopAll(true);

    }

    /// <summary>
    /// A pause of 0.01 seconds or less plays the track once. A longer pause starts a coroutine that
    /// plays for playtime and stops for pausetime, repeating for as long as the coroutine runs.
    /// </summary>
    public void DelayPlay(float playtime, float pausetime, string path)
    {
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

    private void GameUINextOnClick(GameObject go)
    {
        if (go.name == "Btn_Next")
        {
            MySceneManager.Instance.ReplaceScene("0_3_ChooseScene");
        }
        if (go.name == "Btn_Home")
            Debug.Log("进入了方法！");
    }
	
    // Update is called once per frame
    void Update()
    {

    }


    public void EnterScene(GameObject go)
    {		
		Debug.Log("======OnClickCallback");
		RewardManager rewardManager = itemScroll.GetComponent<RewardManager>();
		if(rewardManager!=null)
		{
			// A true result means RewardManager has taken over this tap, so the scene is not
			// entered and the lock stays unset.
			bool isAdReward = rewardManager.Requeset(go, 0);
			Debug.Log("======request==="+isAdReward);
        	if(isAdReward) return;
		}

        // m_isLock is set once and not cleared in this class, so after the first accepted tap
        // every later tap is ignored while this screen is alive.
        if (m_isLock == true)
        {
            return;
        }
        m_isLock = true;

        go.GetComponent<ItemEffect>().BeginEffect();
        if (itemScroll)
            itemScroll.GetComponent<ScrollRectExtends>().dragEnable = false;
        Sequence sequence = DOTween.Sequence();
        sequence.AppendCallback(() =>
        {
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_sparkle_pop_bonus);
        });
        sequence.AppendInterval(0.5f);
        // Runs after the 0.5-second interval. A name that matches none of the five branches still
        // plays the effect but loads no scene, and the lock stays set.
        sequence.AppendCallback(() =>
        {
            if (go.name == "croissant")
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_croissant);
                MySceneManager.Instance.ReplaceScene("1_5_CroissantScene", 1.5f);
            }
            if (go.name == "cornmeal")
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_corn_flakes);
                MySceneManager.Instance.ReplaceScene("1_2_CornmealScene", 1.5f);
            }
            if (go.name == "firedegg")
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_fried_egg_bacon);
                MySceneManager.Instance.ReplaceScene("1_3_FriedEggsScene", 1.5f);
            }
            if (go.name == "omelette")
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_omellette);
                MySceneManager.Instance.ReplaceScene("1_1_OmeletteScene", 1.5f);
            }
            if (go.name == "waffle")
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_waffle);
                MySceneManager.Instance.ReplaceScene("1_4_WafflesScene", 1.5f);
            }
        });

    }

}
