/*
 * Runs a decorating step in which the player picks sprinkles, candy or fruit from three scroll
 * lists and taps the food to place them. The toggles call SwitchX to show or hide a list. Every
 * switch goes through CloseToggle, which halts all placement and locks the toggles until
 * WaitToggle reopens them 1.2 s later. Tapping a list item calls SelectX, which reads the item's
 * index from its name and arms the matching CreateX; Update polls all three CreateX every frame,
 * and each spawns Deco prefabs under deco when a tap lands on the food. The first selection ends
 * the step, the reset message clears placed pieces and menu marks, and the next button moves on to
 * step 10.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace Module2_CornmealScene
{
	public class Step9 : StepBase {

		/// <summary>
		/// -1 sets every bit, so by default the tap test sees colliders on all layers.
		/// </summary>
		public LayerMask FoodLayerMask = -1;

		public GameObject bg;
		public GameObject sprincleScroll;
		public GameObject candyScroll;
		public GameObject fruitsScroll;
		public GameObject food;
		public GameObject deco;
		public GameObject area;
		public GameObject bowl;
		public GameObject toggleGroup;
		public Material foodMat;
		public List<Toggle> toggleList;

		/// <summary>
		/// Last chosen list item per category. Its "right" child is the selection mark, its name is
		/// compared to ignore repeat taps, and a non-null value lets SwitchX re-arm placement.
		/// </summary>
		private GameObject m_prevSprincle;
		private GameObject m_prevCandy;
		private GameObject m_prevFruits;

		/// <summary>
		/// Starts true because Start opens the candy list first. SwitchX compares against these
		/// flags to ignore a callback whose state did not change.
		/// </summary>
		private bool m_isOnCandy = true;
		private bool m_isOnSprincle;
		private bool m_isOnFruits;
		/// <summary>
		/// Elapsed seconds of the toggle lockout; WaitToggle re-enables the toggles once this
		/// reaches m_ToggleTotalTime.
		/// </summary>
		private float m_ToggleTimer = 0;
		private float m_ToggleTotalTime = 1.2f;
		private bool m_isOnToggleWait = false;

		/// <summary>
		/// Guards StepEnd so it runs only on the first successful selection.
		/// </summary>
		private bool m_isNextReady = false;

		private bool m_isSelectSprincle;
		private bool m_isSelectCandy;
		private bool m_isSelectFruits;

		/// <summary>
		/// Placement switches read by CreateX. SelectX and SwitchX set them, and StopCreate clears
		/// all three together.
		/// </summary>
		private bool m_isCreateSprincle;
		private bool m_isCreateCandy;
		private bool m_isCreateFruits;

		/// <summary>
		/// True until the first piece of a category is placed, at which point its menu entry is
		/// marked finished; the reset handler sets them back to true.
		/// </summary>
		private bool m_isFirstCreateSprincle = true;
		private bool m_isFirstCreateCandy = true;
		private bool m_isFirstCreateFruits = true;

		/// <summary>
		/// Item index parsed from the selected item's name and used in the sprite path; -1 until
		/// the first selection.
		/// </summary>
		private int m_SelectSprincle = -1;
		private int m_SelectCandy = -1;
		private int m_SelectFruits = -1;

		/// <summary>
		/// Set on the first selection, when the touch guide is shown. After that, every placement
		/// asks GuideManager to remove the guide.
		/// </summary>
		private bool m_touchGuide = false;

		/// <summary>
		/// Shared by all three categories: every second successful selection plays the praise sound
		/// and restarts the count at 0.
		/// </summary>
		private int ClickCount;

		/// <summary>
		/// Realtime of the last placement in each category, used for the 0.3 s throttle.
		/// </summary>
		private float m_CreateSprincleTime;
		private float m_CreateCandyTime;
		private float m_CreateFruitsTime;

		void Start () {

			if(deco)
			{
				// Spawned pieces are parented to deco, so moving it onto the bowl puts the
				// decoration layer there.
				deco.transform.position =  bowl.transform.position;
			}

			if(toggleGroup)
			{
				toggleGroup.SetActive(true);
				// Locks the toggles for the first 1.2 s and leaves placement off while the candy
				// list slides in.
				CloseToggle();
				candyScroll.GetComponent<ScrollRectExtends>().Init();
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in);
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_time_to_decorate);
			}


			#region reset button
			showResetButton ();
			// The base class invokes this handler when its next button is pressed.
			_nextButtonClick += nextButtonClick;
			#endregion
		}

		void Update()
		{
			WaitToggle();
			CreateCandy();
			CreateFruits();
			CreateSprincle();
		}

		protected override void OnEnable()
		{
			base.OnEnable ();
			Messenger.AddListener("EVENT_CLICK_RESET_BTN", onResetButtonClick);
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			Messenger.RemoveListener("EVENT_CLICK_RESET_BTN",onResetButtonClick);
		}

		void onResetButtonClick()
		{
			// Destroy is deferred to the end of the frame, so childCount and the child indices
			// stay stable through this loop.
			for(int i = 0;i<deco.transform.childCount;i++)
			{
				Destroy(deco.transform.GetChild(i).gameObject);
			}
			if(menuLayer)
			{
				menuLayer.ResetFinish(MenuLayer.sprincles20g);
				menuLayer.ResetFinish(MenuLayer.candies50g);
				menuLayer.ResetFinish(MenuLayer.syrup10g);
				menuLayer.ResetFinish(MenuLayer.fruits50g);
			}
			// Lets the next placement in each category mark its menu entry finished again.
			m_isFirstCreateCandy = true;
			m_isFirstCreateFruits = true;
			m_isFirstCreateSprincle = true;
		}

		private void CreateSprincle()
		{
			if(!m_isCreateSprincle)
			{
				return ;
			}

			// realtimeSinceStartup ignores Time.timeScale, so placements stay at least 0.3 s apart
			// even if game time is slowed or paused.
			if(Time.realtimeSinceStartup-m_CreateSprincleTime< 0.3f)
			{
				return;
			}

			if(Input.GetMouseButtonDown(0)) {
				Collider2D[] col = null;
				bool canCreate = false;
				// Only the first collider returned is checked. Sprinkles accept the food or the
				// surrounding area, while candy and fruit accept only the food.
				col = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition),FoodLayerMask);
				if(col != null && col.Length>0)
				{
					if(col[0].gameObject == food||col[0].gameObject == area)
					{
						canCreate = true;
					}
				}
				if(!canCreate)
				{
					return;
				}
				if(m_touchGuide)
				{
					GuideManager.Instance.RemoveGuideTouch();
				}
				m_CreateSprincleTime = Time.realtimeSinceStartup;
				// One tap drops seven sprinkles that share the one sprite chosen by
				// m_SelectSprincle.
				string tempUrl = "4Waffles_cut/10-11/sprinkles/sprinkles"+m_SelectSprincle+".png";
				for(int i = 0;i<7;i++)
				{
					GameObject tempObj = null;
					tempObj = Instantiate(Resources.Load("Prefab/Deco"))as GameObject;
					tempObj.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
					tempObj.GetComponent<SpriteRenderer>().sortingOrder = 50;
					tempObj.GetComponent<DecoTool>().isNormal = false;
					// tempObj is declared inside the loop, so each callback captures its own
					// object. Sprinkles switch to foodMat only after their fall ends, while candy
					// and fruit get it at once.
					tempObj.GetComponent<DecoTool>().fallEndCallBack = delegate() {
						tempObj.GetComponent<SpriteRenderer>().material = foodMat;
					};
					tempObj.transform.SetParent(deco.transform);
					tempObj.transform.localScale = Vector3.one;
					tempObj.GetComponent<DecoTool>().isAutoFall = true;
					Vector3 tmpPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					// Scatters each sprinkle up to 0.8 units from the tap on x and y. childCount
					// already includes this object, so each new piece gets a lower z; the tenth
					// child, for example, sits at -0.001.
					tempObj.transform.position = new Vector3(tmpPos.x+UnityEngine.Random.Range(-0.8f,0.8f), tmpPos.y+UnityEngine.Random.Range(-0.8f,0.8f), -deco.transform.childCount/10000.0f);
					tempObj.GetComponent<DynamicAsset>().url = tempUrl;
				}
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_sprinkles);
				// Marks the menu entry only once, until a reset clears the flag.
				if(m_isFirstCreateSprincle)
				{
					m_isFirstCreateSprincle = false;
					if(menuLayer)
					{
						menuLayer.MakeFinish(MenuLayer.sprincles20g);
					}
				}
			}
		}


		private void CreateCandy()
		{
			if(!m_isCreateCandy)
			{
				return ;
			}

			if(Time.realtimeSinceStartup-m_CreateCandyTime< 0.3f)
			{
				return;
			}

			if(Input.GetMouseButtonDown(0)) {
				Collider2D[] col = null;
				bool canCreate = false;
				col = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition),FoodLayerMask);
				if(col != null && col.Length>0)
				{
					if(col[0].gameObject == food)
					{
						canCreate = true;
					}
				}
				if(!canCreate)
				{
					return;
				}
				if(m_touchGuide)
				{
					GuideManager.Instance.RemoveGuideTouch();
				}
				// Candy is placed exactly at the tap, one piece per tap, with no scatter or fall.
				m_CreateCandyTime = Time.realtimeSinceStartup;
				GameObject tempObj = null;
				tempObj = Instantiate(Resources.Load("Prefab/Deco"))as GameObject;
				tempObj.GetComponent<SpriteRenderer>().material = foodMat;
				tempObj.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
				tempObj.GetComponent<SpriteRenderer>().sortingOrder = 50;
				tempObj.transform.SetParent(deco.transform);
				tempObj.transform.localScale = Vector3.one;
				Vector3 tmpPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempObj.transform.position = new Vector3(tmpPos.x, tmpPos.y, -deco.transform.childCount/10000.0f);
				string tempUrl = "4Waffles_cut/10-11/candies/"+m_SelectCandy+".png";

				tempObj.GetComponent<DynamicAsset>().url = tempUrl;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.LoadingSound());
				if(m_isFirstCreateCandy)
				{
					m_isFirstCreateCandy = false;
					if(menuLayer)
					{
						menuLayer.MakeFinish(MenuLayer.candies50g);
					}
				}
			}
		}

		private void CreateFruits()
		{
			if(!m_isCreateFruits)
			{
				return ;
			}

			if(Time.realtimeSinceStartup-m_CreateFruitsTime< 0.3f)
			{
				return;
			}

			// Follows the same flow as CreateCandy, using the fruit sprite path and the fruit menu
			// entry.
			if(Input.GetMouseButtonDown(0)) {
				Collider2D[] col = null;
				bool canCreate = false;
				col = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition),FoodLayerMask);
				if(col != null && col.Length>0)
				{
					if(col[0].gameObject == food)
					{
						canCreate = true;
					}
				}
				if(!canCreate)
				{
					return;
				}
				if(m_touchGuide)
				{
					GuideManager.Instance.RemoveGuideTouch();
				}
				m_CreateFruitsTime = Time.realtimeSinceStartup;
				GameObject tempObj = null;
				tempObj = Instantiate(Resources.Load("Prefab/Deco"))as GameObject;
				tempObj.GetComponent<SpriteRenderer>().material = foodMat;
				tempObj.transform.SetParent(deco.transform);
				tempObj.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
				tempObj.GetComponent<SpriteRenderer>().sortingOrder = 50;
				tempObj.transform.localScale = Vector3.one;
				Vector3 tmpPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				tempObj.transform.position = new Vector3(tmpPos.x, tmpPos.y, -deco.transform.childCount/10000.0f);
				string tempUrl = "4Waffles_cut/10-11/fruits/fruits"+m_SelectFruits+".png";

				tempObj.GetComponent<DynamicAsset>().url = tempUrl;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.LoadingSound());
				if(m_isFirstCreateFruits)
				{
					m_isFirstCreateFruits = false;
					if(menuLayer)
					{
						menuLayer.MakeFinish(MenuLayer.fruits50g);
					}
				}
			}
		}

		public void SwitchCandy(Toggle tog)
		{
			// Returns when the toggle's state matches the stored one, so a redundant callback does
			// not replay the slide animation or restart the lockout.
			if(tog.isOn == m_isOnCandy)
			{
				return;
			}
			m_isOnCandy = tog.isOn;
			// Halts all three placement modes and starts the toggle lockout before the list
			// animates.
			CloseToggle();
			if(tog.isOn)
			{
				candyScroll.GetComponent<ScrollRectExtends>().Init();
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in);
			}
			else
			{
				candyScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
			}

			// Re-arms candy placement whenever a candy was chosen before, whether this call opened
			// or closed the list.
			if(m_prevCandy != null)
			{
				m_isCreateCandy = true;
			}
		}

		public void SwitchSprincle(Toggle tog)
		{
			if(tog.isOn == m_isOnSprincle)
			{
				return;
			}
			m_isOnSprincle = tog.isOn;
			CloseToggle();
			if(tog.isOn)
			{
				sprincleScroll.GetComponent<ScrollRectExtends>().Init();
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in);
			}
			else
			{
				sprincleScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
			}

			if(m_prevSprincle != null)
			{
				m_isCreateSprincle = true;
			}
		}

		public void SwitchFruits(Toggle tog)
		{
			if(tog.isOn == m_isOnFruits)
			{
				return;
			}
			m_isOnFruits = tog.isOn;
			CloseToggle();
			if(tog.isOn)
			{
				fruitsScroll.GetComponent<ScrollRectExtends>().Init();
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in);
			}
			else
			{
				fruitsScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
			}

			if(m_prevFruits != null)
			{
				m_isCreateFruits = true;
			}
		}

		void CloseToggle()
		{
			StopCreate();
			// With an empty list, nothing is disabled and no lockout starts.
			if(toggleList.Count>0)
			{
				for(int j = 0;j<toggleList.Count;j++)
				{
					toggleList[j].enabled = false;
				}
				m_isOnToggleWait = true;
			}
		}

		void OpenToggle()
		{
			if(toggleList.Count>0)
			{
				for(int j = 0;j<toggleList.Count;j++)
				{
					toggleList[j].enabled = true;
				}
			}
		}

		void WaitToggle()
		{
			if(!m_isOnToggleWait)
			{
				return;
			}
			
			// The timer is compared before it is incremented, so the toggles reopen on the frame
			// after 1.2 s has accumulated.
			if(m_ToggleTimer>=m_ToggleTotalTime)
			{
				m_isOnToggleWait = false;
				m_ToggleTimer = 0;
				OpenToggle();
			}
			else
			{
				m_ToggleTimer += Time.deltaTime;
			}
		}

		public void SelectCandy(GameObject go)
		{
			// Tapping the item that is already selected does nothing.
			if(m_prevCandy!=null&&m_prevCandy.name == go.name)
			{
				return;
			}

			Debug.Log("======OnClickCallback");
			RewardManager temRewardManager = candyScroll.GetComponent<RewardManager>();

			if(temRewardManager != null)
			{
				// If the list's RewardManager treats the tap as a reward request, the tap is
				// consumed and no selection is made.
				bool isReward = temRewardManager.Requeset(go,0);
				Debug.Log("======request==="+isReward);
				if(isReward)
					return;
			}

			if(m_isSelectCandy)
				return;
			
			m_isSelectCandy = true;

			// Item names must be integer text; a non-numeric name makes int.Parse throw a
			// FormatException.
			m_SelectCandy = int.Parse(go.name);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button);
			// For example, the first selection raises ClickCount to 1. The second finds it at 1,
			// plays the praise sound and resets it to 0.
			if(ClickCount>=1)
			{
				ClickCount = 0;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_3());
			}
			else
			{
				ClickCount ++;
			}
			// Moves the "right" mark from the previous item to this one.
			if(m_prevCandy != null)
			{
				m_prevCandy.transform.Find("right").gameObject.SetActive(false);
			}
			go.transform.Find("right").gameObject.SetActive(true);
			m_prevCandy = go;
			m_isCreateCandy = true;

			// Shows the tap guide over the food only once; it stays until a placement removes it.
			if(!m_touchGuide)
			{
				m_touchGuide = true;
				GuideManager.Instance.ShowGuideTouch(food.transform.position,true);
			}

			// The first successful selection in any category ends the step.
			if(!m_isNextReady)
			{
				m_isNextReady = true;
				StepEnd();
			}

			m_isSelectCandy = false;
		}

		public void SelectFruits(GameObject go)
		{
			// Follows the same flow as SelectCandy, using the fruit list and its RewardManager.
			if(m_prevFruits!=null&&m_prevFruits.name == go.name)
			{
				return;
			}
			Debug.Log("======OnClickCallback");
			RewardManager temRewardManager = fruitsScroll.GetComponent<RewardManager>();
			
			if(temRewardManager != null)
			{
				bool isReward = temRewardManager.Requeset(go,0);
				Debug.Log("======request==="+isReward);
				if(isReward)
					return;
			}

			if(m_isSelectFruits)
				return;

			m_isSelectFruits = true;
			m_SelectFruits = int.Parse(go.name);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button);
			if(ClickCount>=1)
			{
				ClickCount = 0;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_3());
			}
			else
			{
				ClickCount ++;
			}
			if(m_prevFruits != null)
			{
				m_prevFruits.transform.Find("right").gameObject.SetActive(false);
			}
			go.transform.Find("right").gameObject.SetActive(true);
			m_prevFruits = go;
			m_isCreateFruits = true;

			if(!m_touchGuide)
			{
				m_touchGuide = true;
				GuideManager.Instance.ShowGuideTouch(food.transform.position,true);
			}

			if(!m_isNextReady)
			{
				m_isNextReady = true;
				StepEnd();
			}
			m_isSelectFruits = false;
		}

		public void SelectSprincle(GameObject go)
		{
			// Follows the same flow as SelectCandy, using the sprinkle list and its RewardManager.
			if(m_prevSprincle!=null&&m_prevSprincle.name == go.name)
			{
				return;
			}
			Debug.Log("======OnClickCallback");
			RewardManager temRewardManager = sprincleScroll.GetComponent<RewardManager>();
			
			if(temRewardManager != null)
			{
				bool isReward = temRewardManager.Requeset(go,0);
				Debug.Log("======request==="+isReward);
				if(isReward)
					return;
			}

			if(m_isSelectSprincle)
				return;
			
			m_isSelectSprincle = true;
			m_SelectSprincle = int.Parse(go.name);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button);
			if(ClickCount>=1)
			{
				ClickCount = 0;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_3());
			}
			else
			{
				ClickCount ++;
			}
			if(m_prevSprincle != null)
			{
				m_prevSprincle.transform.Find("right").gameObject.SetActive(false);
			}
			go.transform.Find("right").gameObject.SetActive(true);
			m_prevSprincle = go;
			m_isCreateSprincle = true;

			if(!m_touchGuide)
			{
				m_touchGuide = true;
				GuideManager.Instance.ShowGuideTouch(food.transform.position, true);
			}

			if(!m_isNextReady)
			{
				m_isNextReady = true;
				StepEnd();
			}
			m_isSelectSprincle = false;
		}

		/// <summary>
		/// Clears every placement mode; SwitchX and SelectX re-arm them.
		/// </summary>
		private void StopCreate()
		{
			m_isCreateCandy = false;
			m_isCreateFruits = false;
			m_isCreateSprincle = false;
		}

		void nextButtonClick()
		{
			hideResetButton ();
			if(toggleGroup)
			{
				toggleGroup.SetActive(false);
				CloseToggle();
				// Only the lists currently shown are animated out.
				if(sprincleScroll.activeSelf)
				{
					sprincleScroll.GetComponent<ScrollRectExtends>().DisappearFunc();
				}
				if(candyScroll.activeSelf)
				{
					candyScroll.GetComponent<ScrollRectExtends>().DisappearFunc();
				}
				if(fruitsScroll.activeSelf)
				{
					fruitsScroll.GetComponent<ScrollRectExtends>().DisappearFunc();
				}
			}
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_clock_claps);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_voila_cant_wait_to_try);
			goStep (10);
		}
	}
}
