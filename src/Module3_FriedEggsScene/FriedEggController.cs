/*
 * Runs a fried-egg-and-bacon cooking scene. On Start, the controller turns on ads, enters the
 * module, sets up the steps and the ingredient menu, and shows the HUD buttons. While enabled, it
 * listens for menu and unlock messages. Step1 lets the player pick a mold from a scroll list,
 * passes its number to Step3, and goes to step 2 when the next button is pressed. Step2 has the
 * player drag butter onto the pot; hovering the butter over the pot plays a jump-and-drop
 * sequence, ticks butter off the menu and goes to step 3.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FriedEggController : ModuleBase
{
    /// <summary>
    /// Names passed to InitSteps in Start. The list has nine entries and no Step5.
    /// </summary>
    private readonly string[] stepNames = new string[]
    {
        "Step0",
        "Step1",
        "Step2",
        "Step3",
        "Step4",
        "Step6",
        "Step7",
        "Step8",
        "Step9"
    };

    public GameObject bglight = null;

    public string FriedEggName;

    private List<string> ingredientsList;

    // Misc

    public static float animateInDuration = 1f;

    public static float animateOutDuration = 1f;

    /// <summary>
    /// Fills the ingredient list in menu order here, so it is ready when Start hands it to
    /// menuLayer.Init.
    /// </summary>
    public FriedEggController()
    {
        var list = new List<string>();
        list.Add(MenuLayer.butter50g);
        list.Add(MenuLayer.eggx2);
        list.Add(MenuLayer.salt5g);
        list.Add(MenuLayer.blackpepper5g);
        list.Add(MenuLayer.bacon20g);

        ingredientsList = list;
    }


    protected override void Start()
    {
        // 打开广告
        GameData.instance.isShowAd = true;

        ModuleManager.Instance.EnterModule("food1.0_core_friedeggandbacon");

        base.Start();

        InitSteps(stepNames);

        AudioManager.Instance.StopAll(resetMusicPlayedTime: false);

        if(bglight)
        {
            // Slides the light 1 unit left over 5 seconds and back again; -1 loops with Yoyo
            // repeats this forever.
            bglight.transform.DOMoveX(bglight.transform.position.x - 1, 5).SetLoops(-1, LoopType.Yoyo);
        }

        if (menuLayer)
        {
            // GetComponenet 获取不出来
            menuLayer.gameObject.SetActive(true);
            // Switching the layer on and then off leaves it hidden; only onMenuButtonClick shows
            // it again.
            menuLayer.gameObject.SetActive(false);
            menuLayer.Init(ingredientsList);
            menuLayer.gameObject.GetComponent<UIEffect>().Restart();
        }

        showHomeButton();
        showMenuButton();
        ShowMiniStore();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Each listener added here is removed in OnDisable with the same message name and handler,
        // so the two lists must change together.
        Messenger.AddListener("EVENT_CLICK_MENU_BTN", onMenuButtonClick);

        Messenger.AddListener<int>("event_unlock_decoration", UnlockDecoration);
        Messenger.AddListener<int>("event_unlock_food", UnlockFood);
        Messenger.AddListener<int>("event_unlock_all", UnlockAll);
        Messenger.AddListener<int>("event_unlock_friedegg", UnlockScene);
    }


    protected override void OnDisable()
    {
        base.OnDisable();
        Messenger.RemoveListener("EVENT_CLICK_MENU_BTN", onMenuButtonClick);

        Messenger.RemoveListener<int>("event_unlock_decoration", UnlockDecoration);
        Messenger.RemoveListener<int>("event_unlock_food", UnlockFood);
        Messenger.RemoveListener<int>("event_unlock_all", UnlockAll);
        Messenger.RemoveListener<int>("event_unlock_friedegg", UnlockScene);
    }

    void Update()
    {
        
    }

    private void onMenuButtonClick()
    {
        if (menuLayer)
        {
            menuLayer.gameObject.SetActive(true);

            menuLayer.gameObject.GetComponent<UIEffect>().Show();
        }
    }

    /// <summary>
    /// Hides the screen-lock image whatever the type value is. UnlockAll and UnlockScene do the
    /// same, while UnlockDecoration does nothing.
    /// </summary>
    void UnlockFood(int type)
    {
        if (ScreenLock)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }
    }

    void UnlockAll(int type)
    {
        if (ScreenLock)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }
    }

    void UnlockDecoration(int type)
    {
    }

    void UnlockScene(int type)
    {
        if (ScreenLock)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }
    }

}
namespace Module3_FriedEggsScene
{
	public class Step1 : StepBase
	{
		public GameObject spotLight;
		public GameObject mold;
		public GameObject moldScroll;
		public GameObject blight;
		private GameObject m_prevMold;
		private bool m_isSelectMold;
		private bool m_isNextReady;
		private int m_SelectMold;
		private int MoldCount;
		private void Start()
		{
			if(spotLight)
			{
				spotLight.SetActive(true);
			}
			
			if(moldScroll)
			{
				moldScroll.GetComponent<ScrollRectExtends>().Init();
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_slide_sight);
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_first_of_all_egg_mold);
			}
			// Routes the next button to nextButtonClick, which hides the list and goes to step 2.
			_nextButtonClick += nextButtonClick;

		}

		private void Update()
		{
			
		}

		public void SelectMold(GameObject go)
		{
			// Clicking the mold that is already chosen again is ignored; the match is made by
			// object name.
			if(m_prevMold != null && m_prevMold.name == go.name)
			{
				return;
			}
			Debug.Log("======OnClickCallback");
			RewardManager rm = moldScroll.GetComponent<RewardManager>();
			if(rm != null)
			{
				// When the reward manager accepts the request (returns true), this click ends here
				// and the mold is not applied.
				bool requested = rm.Requeset(go,0,true);
				Debug.Log("======request===" + requested);
				if(requested)
				{
					return;
				}
			}
			
			// Blocks a second selection while one is still being applied.
			if(m_isSelectMold)
			{
				return;
			}
			m_isSelectMold = true;
			// Mold names must be integer strings, since int.Parse throws otherwise. Only numbers 1
			// to 9 reach Step3, which is found as the sibling named Step3 under the same parent.
			m_SelectMold = int.Parse(go.name);
			if(m_SelectMold > 0 && m_SelectMold <=9)
			{
				transform.parent.Find("Step3").GetComponent<Step3>().selectMold = m_SelectMold;
			}
			
			m_prevMold = go;
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_soda_cup);
			// MoldCount alternates between 0 and 1: the first pick raises it to 1, the second
			// plays praise and resets it to 0, so praise comes on every second pick.
			if(MoldCount >= 1)
			{
				MoldCount = 0;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Great1_2());
			}
			else
			{
				MoldCount++;
			}
			
			// For mold 4 the path becomes 3FriedEggsBacon_cut/choose/4.png.
			mold.GetComponent<DynamicAsset>().url = "3FriedEggsBacon_cut/choose/"+m_SelectMold+".png";
			
			// Molds numbered 6 and below are shown at 1.5 times scale; higher numbers use normal
			// scale.
			if(m_SelectMold <= 6)
			{
				mold.transform.localScale = Vector3.one * 1.5f;
			}
			else
			{
				mold.transform.localScale = Vector3.one; 
			}
			
			// StepEnd runs only on the first successful pick; later picks just swap the displayed
			// mold.
			if(!m_isNextReady)
			{
				m_isNextReady = true;
				StepEnd();
			}
			m_isSelectMold = false;
		}
		
		private void nextButtonClick()
		{
			if(moldScroll)
			{
				moldScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
			}
			
			goStep(2);
		}
	}
}
namespace Module3_FriedEggsScene
{
	public class Step2 : StepBase
	{
		public GameObject butter;
		public GameObject plate;
		public GameObject pot;
		private GameObject m_shadow1,m_shadow2,m_shadowbutter;

		private void Start()
		{
			if(butter)
			{
				butter.GetComponent<MySpriteDrag>().OnBeginDragAction +=  OnBeginDragActionFood;
				butter.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
				butter.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
				m_shadowbutter = butter.transform.Find("shadow").gameObject;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_Then_add_50butter);
				// Once the butter has moved in, a guide shows the drag path from the butter to the
				// pot.
				_moveinEndAction = delegate() { 
					GuideManager.Instance.ShowGuideMove(butter.transform.position,pot.transform.position); 
				};
				Movein(butter, 0.8f,10);
			}
			
			if(plate)
			{
				Movein(plate, 0.8f,10 );
			}
			
			// Hover reports from the pot's PourLogic are what start the drop sequence.
			pot.GetComponent<PourLogic>().OnHoverEvent += OnPotHover;
		}
		
		private void Update()
		{
			
		}
		/// <summary>
		/// Hides the butter's shadow while it is dragged; OnTweenBackActionFood fades it back in
		/// when the butter returns.
		/// </summary>
		protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
		{
			base.OnBeginDragActionFood(spriteDrag);
			switch(spriteDrag.gameObject.name)
			{
				case "Butter":
				ShadowFade(m_shadowbutter,true);
				break;
			}
		}

		protected override void OnTweenBackActionFood(MySpriteDrag spriteDrag) 
		{
			base.OnTweenBackActionFood(spriteDrag);
			switch(spriteDrag.gameObject.name)
			{
				case "Butter":
				ShadowFade(m_shadowbutter,false);
				break;
			}
		}

		private void OnPotHover(GameObject go)
		{
			Debug.Log("触发了" + go);
			// Only an object named Butter starts the drop; other names are ignored.
			switch(go.name)
			{
				case "Butter":
				Move();
				break;
			}
		}

		private void Move()
		{
			// Kills running tweens, resets rotation and scale, and turns dragging off so the
			// butter cannot be grabbed during the animation.
			butter.transform.DOKill(false);
			butter.GetComponent<MySpriteDrag>().SetDefaultRotation();
			butter.GetComponent<MySpriteDrag>().SetDefaultScale();
			butter.GetComponent<MySpriteDrag>().enabled = false;
			var sq = DOTween.Sequence();
			// The butter jumps to 3 units above the pot in 1 second, switches to the item sorting
			// layer, then moves down onto the pot in 1 second.
			sq.Append(butter.transform.DOJump(pot.transform.position + new Vector3(0, 3, 0), 1, 1, 1));
			sq.AppendCallback(() => {
				butter.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
			});
			sq.Append(butter.transform.DOMove(pot.transform.position + new Vector3(0, 0, 0), 1));
			sq.AppendCallback(() =>
			{
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);
				AudioManager.Instance.PlayMusic(SoundConfig.Sound_pouring_sauce);
				// The callback is set before PlayAnimation so it runs when the animation ends. It
				// stops the pouring sound, hides the butter, moves the plate out, ticks butter50g
				// on the menu and ends the step.
				butter.GetComponent<AnimationHelp>().finishCallback = delegate() {
					AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pouring_sauce);
					butter.SetActive(false);
					Moveout(plate, 0.8f);
					if(menuLayer)
					{
						menuLayer.MakeFinish(MenuLayer.butter50g);
					}
					AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_good_job);
					StepEnd();
				};
				butter.GetComponent<AnimationHelp>().PlayAnimation();
				pot.GetComponent<Container>().AddFood("3FriedEggsBacon_cut/make1/pan_butter0.png",null,true);
			});
		}

		
		/// <summary>
		/// Overridden to go straight to step 3; the butter animation's finish callback is what
		/// calls it.
		/// </summary>
		protected override void StepEnd()
		{
			goStep(3);
		}

	}
}
