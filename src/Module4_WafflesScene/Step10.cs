/*
 * Runs the decorating stage of the waffle scene. Four toggles slide scroll bars of syrup, candy,
 * fruit and sprinkle choices in and out, and picking an item arms placement, so later clicks on
 * the waffle spawn Deco prefabs under the deco parent from Update. Every toggle switch calls
 * CloseToggle, which stops all placement and locks the toggles until WaitToggle reopens them after
 * m_ToggleTotalTime. The four Select methods share ClickCount for praise sounds and m_isNextReady,
 * so StepEnd fires on the first choice of any kind. The reset message clears placed items and
 * syrup, and the next button hands the waffle number and syrup index to the sibling Step11.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Module4_WafflesScene
{
	public class Step10 : StepBase
	{
		public GameObject bg;
		/// <summary>
		/// Scroll bars holding the choice items; each one has a ScrollRectExtends and may have a
		/// RewardManager that can claim a click before it becomes a selection.
		/// </summary>
		public GameObject sprincleScroll;
		public GameObject candyScroll;
		public GameObject fruitsScroll;
		public GameObject syrupScroll;

		/// <summary>
		/// Start sets this to whichever of waffle1, waffle2 or waffle3 matches SelectMakerNum, and
		/// candy and fruit clicks must hit its collider.
		/// </summary>
		public GameObject waffle;
		public GameObject waffle1;
		public GameObject waffle2;
		public GameObject waffle3;
		public GameObject syrup;
		/// <summary>
		/// Parent of every placed decoration; Start moves it onto the waffle and the reset handler
		/// destroys its children.
		/// </summary>
		public GameObject deco;
		/// <summary>
		/// Extra collider that also accepts sprinkle clicks, besides the waffle itself.
		/// </summary>
		public GameObject area;
		public GameObject toggleGroup;

		/// <summary>
		/// Toggles locked by CloseToggle and unlocked by OpenToggle; an empty list skips both the
		/// lock and its timer.
		/// </summary>
		public System.Collections.Generic.List<Toggle> toggleList;

		/// <summary>
		/// Last chosen item per kind, used to hide its "right" marker on the next choice and to
		/// ignore a repeat pick with the same name.
		/// </summary>
		private GameObject  m_prevSprincle = null;
		private GameObject  m_prevCandy = null;
		private GameObject  m_prevFruits = null;
		private GameObject m_prevSyrup = null;

		/// <summary>
		/// Lock timer that adds Time.deltaTime while m_isOnToggleWait is set, so at 60 fps about 72
		/// frames reach 1.2 seconds.
		/// </summary>
		private float m_ToggleTimer;
		private float m_ToggleTotalTime = 1.2f;
		private bool m_isOnToggleWait;

		/// <summary>
		/// Mirror of each toggle's isOn. Syrup starts true because Start opens the syrup bar.
		/// </summary>
		private bool m_isOnSyrup = true;
		private bool m_isOnSprincle;
		private bool m_isOnCandy;
		private bool m_isOnFruits;

		/// <summary>
		/// Set by the first selection of any kind so that StepEnd is called only once.
		/// </summary>
		private bool m_isNextReady;

		/// <summary>
		/// Busy flags, each set for the span of its Select call and cleared at the end of it.
		/// </summary>
		private bool m_isSelectSprincle;
		private bool m_isSelectCandy;
		private bool m_isSelectFruits;
		private bool m_isSelectSyrup;

		/// <summary>
		/// Each is cleared by the first placement or syrup choice of its kind, so MakeFinish is
		/// sent once per kind; the reset handler sets them again.
		/// </summary>
		private bool m_isFirstCreateSprincle = true;
		private bool m_isFirstCreateCandy = true;
		private bool m_isFirstCreateFruits = true;
		private bool m_isFirstSelectSyrup = true;

		/// <summary>
		/// Placement switches read every frame by the Create methods. A selection sets them, and so
		/// does a Switch call once a choice exists; StopCreate clears them.
		/// </summary>
		private bool m_isCreateSprincle;
		private bool m_isCreateCandy;
		private bool m_isCreateFruits;

		/// <summary>
		/// Set when the touch guide is first shown; while it is set, each accepted placement click
		/// calls RemoveGuideTouch.
		/// </summary>
		private bool m_touchGuide;

		/// <summary>
		/// Numbers parsed from the chosen item names and used to build sprite paths. Each is -1
		/// until a choice is made, and the syrup value is passed to Step11.
		/// </summary>
		private int m_SelectSprincle = -1;
		private int m_SelectCandy = -1;
		private int m_SelectFruits = -1;
		private int m_SelectSyrup = -1;

		/// <summary>
		/// Picks which waffle to show; any value other than 1, 2 or 3 hides all three and leaves
		/// waffle at its assigned reference.
		/// </summary>
		public int SelectMakerNum = 3;

		/// <summary>
		/// Layers tested by the click overlap query; -1 selects every layer.
		/// </summary>
		public LayerMask FoodLayerMask = -1;
		/// <summary>
		/// Shared by all four Select methods: every second accepted choice plays the praise sound
		/// and resets this to 0.
		/// </summary>
		private int ClickCount = 0;

		/// <summary>
		/// realtimeSinceStartup of the last accepted placement per kind, which gives a 0.3 second
		/// cooldown unaffected by Time.timeScale. Because each starts at 0, clicks are only
		/// accepted once 0.3 seconds have passed since startup.
		/// </summary>
		private float m_CreateSprincleTime;
		private float m_CreateCandyTime;
		private float m_CreateFruitsTime;

		void Start()
		{ 
			if (bg)
			{
				bg.GetComponent<DynamicAsset>().url = "bg_display/bg3.png";
			}
			// All three waffles are hidden first, then the one matching SelectMakerNum is shown
			// and stored in waffle.
			waffle1.SetActive(false);
			waffle2.SetActive(false);
			waffle3.SetActive(false);
			if (SelectMakerNum == 1) {
				waffle1.SetActive (true);
				waffle= waffle1;
			} if (SelectMakerNum == 2) {
				waffle2.SetActive (true);
				waffle =waffle2;
			} if (SelectMakerNum == 3) {
				waffle3.SetActive (true);
				waffle =waffle3;
			}
			// deco follows the chosen waffle so that placed items line up with it.
			if (deco) {
				deco.transform.position = waffle.transform.position;
			}
			if (toggleGroup)
			{
				toggleGroup.SetActive(true);
				// Opening with the syrup bar locks the toggles for m_ToggleTotalTime, just as a
				// manual switch does; m_isOnSyrup already starts true to match.
				CloseToggle();
				syrupScroll.GetComponent<ScrollRectExtends>().Init();
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1.0f, 0.0f);
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_time_to_decorate, 1.0f, 0.0f);
			}
			showResetButton();
			_nextButtonClick += nextButtonClick;
		}

		void Update()
		{
			// Each Create method returns at once unless its kind is armed and its cooldown has
			// passed.
			WaitToggle();
			CreateCandy();
			CreateFruits();
			CreateSprincle();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Messenger.AddListener("EVENT_CLICK_RESET_BTN", onResetButtonClick);
		}
		protected override void OnDisable()
		{
			base.OnDisable();
			Messenger.RemoveListener("EVENT_CLICK_RESET_BTN", onResetButtonClick);
		}
		void onResetButtonClick()
		{
			// Destroy is deferred to the end of the frame, so childCount stays fixed while the
			// loop walks the children by index.
			for (int i = 0; i < deco.transform.childCount; i++)
			{
				Destroy(deco.transform.GetChild(i).gameObject);
			}
			syrup.GetComponent<DynamicAsset>().url = string.Empty;

			if(menuLayer!=null){
				menuLayer.ResetFinish(MenuLayer.sprincles20g);
				menuLayer.ResetFinish(MenuLayer.candies50g);
				menuLayer.ResetFinish(MenuLayer.syrup10g);
				menuLayer.ResetFinish(MenuLayer.fruits50g);
			}
			// The first-time flags are set again, so the next placement or syrup choice sends
			// MakeFinish anew.
			m_isFirstCreateCandy = true;
			m_isFirstCreateFruits = true;
			m_isFirstCreateSprincle = true;
			m_isFirstSelectSyrup = true;
			m_SelectSyrup = -1;
		}

		/// <summary>
		/// Runs every frame. On a left click over the waffle or area it drops seven sprinkle pieces
		/// around the click, and on first use it marks sprinkles finished.
		/// </summary>
		private void CreateSprincle()
		{
			if(m_isCreateSprincle==false){
				return;
			}
			// For example, a click at 10.1 s after a placement accepted at 10.0 s returns here.
			if(Time.realtimeSinceStartup-m_CreateSprincleTime<0.3f){
				return;
			}
			if (Input.GetMouseButtonDown(0))
			{
				Collider2D[] touches = null;
				bool canDraw = false;
				touches = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), FoodLayerMask);
				if (touches != null)
				{
					if (touches.Length > 0)
					{
						// Only the first collider in the result is checked; sprinkles accept
						// either the waffle or the extra area.
						if (touches[0].gameObject == waffle|| touches[0].gameObject == area)
						{
							canDraw = true;
						}
					}
				}

				if (canDraw == false)
				{
					return;
				}

				if(m_touchGuide){
					GuideManager.Instance.RemoveGuideTouch();
				}
				// The cooldown starts only after a click is accepted, so a miss does not delay the
				// next try.
				m_CreateSprincleTime = Time.realtimeSinceStartup;

				string url = "4Waffles_cut/10-11/sprinkles/sprinkles" + m_SelectSprincle + ".png";
				for (int i = 0; i < 7; i++) {
					GameObject decoItem = null;
					decoItem = Instantiate(Resources.Load("Prefab/Deco")) as GameObject;
					decoItem.transform.SetParent (deco.transform);
					decoItem.transform.localScale = Vector3.one;
					// Only sprinkle pieces get isAutoFall; candy and fruit items do not.
					decoItem.GetComponent<DecoTool> ().isAutoFall = true;
					Vector3 endPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					// Each piece lands within 0.8 world units of the click on x and y. Its z comes
					// from the child count, so later pieces get a slightly more negative z; the
					// 5th child, for example, gets -0.0005.
					decoItem.transform.position = new Vector3 (endPos.x + Random.Range (-0.8f, 0.8f), endPos.y + Random.Range (-0.8f, 0.8f), -deco.transform.childCount / 10000f);
					decoItem.GetComponent<DynamicAsset>().url = url;
				}
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_sprinkles, 1.0f, 0.0f);

				if(m_isFirstCreateSprincle){
					m_isFirstCreateSprincle=false;
					if(menuLayer!=null){
						menuLayer.MakeFinish(MenuLayer.sprincles20g);
					}
				}
			}
		}

		/// <summary>
		/// Same flow as CreateSprincle, but only the waffle collider counts and a single item is
		/// placed exactly at the click.
		/// </summary>
		private void CreateCandy()
		{
			if(m_isCreateCandy==false){
				return;
			}
			if(Time.realtimeSinceStartup-m_CreateCandyTime<0.3f){
				return;
			}
			if (Input.GetMouseButtonDown(0))
			{
				Collider2D[] touches = null;
				bool canDraw = false;
				touches = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), FoodLayerMask);
				if (touches != null)
				{
					if (touches.Length>0&&touches[0].gameObject == waffle)
					{
						canDraw = true;
					}
				}

				if(canDraw == false){
					return;
				}

				if(m_touchGuide){
					GuideManager.Instance.RemoveGuideTouch();
				}
				m_CreateCandyTime = Time.realtimeSinceStartup;


				GameObject decoItem = null;
				decoItem = Instantiate(Resources.Load("Prefab/Deco")) as GameObject;
				decoItem.transform.SetParent (deco.transform);
				decoItem.transform.localScale = Vector3.one;

				Vector3 endPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				decoItem.transform.position = new Vector3 (endPos.x, endPos.y, -deco.transform.childCount / 10000f);

				string url = "4Waffles_cut/10-11/candies/"+m_SelectCandy+".png";
				decoItem.GetComponent<DynamicAsset>().url = url;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.LoadingSound(), 1.0f, 0.0f);

				if(m_isFirstCreateCandy){
					m_isFirstCreateCandy=false;
					if(menuLayer!=null){
						menuLayer.MakeFinish(MenuLayer.candies50g);
					}
				}
			}
		}

		/// <summary>
		/// Mirrors CreateCandy, using the fruit sprite path and the fruit MakeFinish key.
		/// </summary>
		private void CreateFruits()
		{
			if(m_isCreateFruits==false){
				return;
			}
			if(Time.realtimeSinceStartup-m_CreateFruitsTime<0.3f){
				return;
			}
			if (Input.GetMouseButtonDown(0))
			{
				Collider2D[] touches = null;
				bool canDraw = false;
				touches = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), FoodLayerMask);
				if (touches != null)
				{
					if (touches.Length>0&&touches[0].gameObject == waffle)
					{
						canDraw = true;
					}
				}

				if(canDraw == false){
					return;
				}

				if(m_touchGuide){
					GuideManager.Instance.RemoveGuideTouch();
				}
				m_CreateFruitsTime = Time.realtimeSinceStartup;

				GameObject decoItem = null;
				decoItem = Instantiate(Resources.Load("Prefab/Deco")) as GameObject;
				decoItem.transform.SetParent (deco.transform);
				decoItem.transform.localScale = Vector3.one;

				Vector3 endPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
				decoItem.transform.position = new Vector3 (endPos.x, endPos.y, -deco.transform.childCount / 10000f);

				string url = "4Waffles_cut/10-11/fruits/fruits"+m_SelectFruits+".png";
				decoItem.GetComponent<DynamicAsset>().url = url;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.LoadingSound(), 1.0f, 0.0f);

				if(m_isFirstCreateFruits){
					m_isFirstCreateFruits=false;
					if(menuLayer!=null){
						menuLayer.MakeFinish(MenuLayer.fruits50g);
					}
				}
			}
		}

		/// <summary>
		/// Toggle callback for the syrup bar. It ignores calls that repeat the stored state, locks
		/// the toggles, then slides the bar in or out according to the new state.
		/// </summary>
		public void SwitchSyrup(Toggle tog)
		{
			if (tog.isOn == m_isOnSyrup)
			{
				return;
			}
			m_isOnSyrup = tog.isOn;

			// CloseToggle also calls StopCreate, so any armed placement stops while the bars
			// change.
			CloseToggle();

			if (tog.isOn)
			{
				syrupScroll.GetComponent<ScrollRectExtends>().Init();
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1.0f, 0.0f);
			}
			else
			{
				syrupScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
			}
		}

		public void SwitchCandy(Toggle tog)
		{
			if (tog.isOn == m_isOnCandy)
			{
				return;
			}
			m_isOnCandy = tog.isOn;

			CloseToggle();

			if (tog.isOn)
			{
				candyScroll.GetComponent<ScrollRectExtends>().Init();
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1.0f, 0.0f);
			}
			else
			{
				candyScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
			}
			// CloseToggle cleared placement, so it is armed again here whenever a candy has been
			// chosen before, whichever way the toggle went.
			if (m_prevCandy != null)
			{
				m_isCreateCandy = true;
			}
		}

		/// <summary>
		/// Same pattern as SwitchCandy, applied to the sprinkle bar.
		/// </summary>
		public void SwitchSprincle(Toggle tog)
		{
			if (tog.isOn == m_isOnSprincle)
			{
				return;
			}
			m_isOnSprincle = tog.isOn;

			CloseToggle();

			if (tog.isOn)
			{
				sprincleScroll.GetComponent<ScrollRectExtends>().Init();
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1.0f, 0.0f);
			}
			else
			{
				sprincleScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
			}
			if (m_prevSprincle != null)
			{
				m_isCreateSprincle = true;
			}
		}

		public void SwitchFruits(Toggle tog)
		{
			if (tog.isOn == m_isOnFruits)
			{
				return;
			}
			m_isOnFruits = tog.isOn;

			CloseToggle();

			if (tog.isOn)
			{
				fruitsScroll.GetComponent<ScrollRectExtends>().Init();
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1.0f, 0.0f);
			}
			else
			{
				fruitsScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
			}
			if (m_prevFruits != null)
			{
				m_isCreateFruits = true;
			}
		}

		/// <summary>
		/// Disabling the Toggle components blocks further clicks until WaitToggle's timer calls
		/// OpenToggle.
		/// </summary>
		private void CloseToggle()
		{
			StopCreate ();
			if (toggleList.Count > 0)
			{
				for (int i = 0; i < toggleList.Count; i++)
				{
					toggleList[i].enabled = false;
				}
				m_isOnToggleWait = true;
			}
		}

		private void OpenToggle()
		{
			if (toggleList.Count > 0)
			{
				for (int i = 0; i < toggleList.Count; i++)
				{
					toggleList[i].enabled = true;
				}
			}
		}

		private void WaitToggle()
		{
			if (!m_isOnToggleWait)
			{
				return;
			}

			// With 0.5 s frames the timer reads 0, 0.5, 1.0 and 1.5 across calls, so the toggles
			// unlock on the fourth call, after the limit has been passed.
			if (m_ToggleTimer >= m_ToggleTotalTime)
			{
				m_isOnToggleWait = false;
				m_ToggleTimer = 0f;
				OpenToggle();
			}
			else
			{
				m_ToggleTimer += Time.deltaTime;
			}
		}

		/// <summary>
		/// Scroll item callback. It accepts a new candy unless the name repeats the last one or the
		/// bar's RewardManager claims the click. It then marks the item, arms placement, shows the
		/// touch guide once and ends the step on the first choice of any kind.
		/// </summary>
		public void SelectCandy(GameObject go)
		{
			if (m_prevCandy != null && m_prevCandy.name == go.name)
			{
				return;
			}
			Debug.Log("======OnClickCallback");

			RewardManager m_RewardManager = candyScroll.GetComponent<RewardManager>();
			if (m_RewardManager != null)
			{
				// When Requeset returns true, the method returns before anything is selected.
				bool input = m_RewardManager.Requeset(go);
				Debug.Log("======request===" + input);
				if (input)
				{
					return;
				}
			}

			if (m_isSelectCandy == true)
			{
				return;
			}

			m_isSelectCandy = true;

			// go.name must be an integer string, since int.Parse throws otherwise.
			m_SelectCandy = int.Parse(go.name);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1.0f, 0.0f);
			// The first accepted choice moves ClickCount from 0 to 1; the second plays Great4_3
			// and sets it back to 0.
			if(ClickCount>=1){
				ClickCount = 0;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_3(), 1.0f, 0.0f);
			}else{
				ClickCount++;
			}

			if (m_prevCandy != null)
			{
				// Each item needs a child named "right" as its selection mark, because Find
				// returns null without it.
				m_prevCandy.transform.Find("right").gameObject.SetActive(false);
			}
			go.transform.Find("right").gameObject.SetActive(true);
			m_prevCandy = go;
			m_isCreateCandy = true;
			if (!m_touchGuide) {
				m_touchGuide = true;					
				// The guide points at the waffle's position to show where to tap.
				GuideManager.Instance.ShowGuideTouch (waffle.transform.position, true);
			}

			if (!m_isNextReady)
			{
				m_isNextReady = true;
				StepEnd();
			}

			m_isSelectCandy = false;
		}
			
		/// <summary>
		/// Same checks as SelectCandy, but the choice applies at once by setting the syrup sprite;
		/// no placement is armed and no touch guide is shown.
		/// </summary>
		public void SelectSyrup(GameObject go)
		{
			if (m_prevSyrup != null && m_prevSyrup.name == go.name)
			{
				return;
			}
			Debug.Log("======OnClickCallback");

			RewardManager m_RewardManager = syrupScroll.GetComponent<RewardManager>();
			if (m_RewardManager != null)
			{
				bool input = m_RewardManager.Requeset(go);
				Debug.Log("======request===" + input);
				if (input)
				{
					return;
				}
			}

			if (m_isSelectSyrup == true)
			{
				return;
			}

			m_isSelectSyrup = true;

			m_SelectSyrup = int.Parse(go.name);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1.0f, 0.0f);
			if(ClickCount>=1){
				ClickCount = 0;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_3(), 1.0f, 0.0f);
			}else{
				ClickCount++;
			}

			if (m_prevSyrup != null)
			{
				m_prevSyrup.transform.Find("right").gameObject.SetActive(false);
			}
			go.transform.Find("right").gameObject.SetActive(true);
			m_prevSyrup = go;

			// For example, an item named 3 loads syrup/3.png.
			string url = "4Waffles_cut/10-11/syrup/" + m_SelectSyrup + ".png";
			syrup.GetComponent<DynamicAsset>().url = url;

			if (m_isFirstSelectSyrup) {
				m_isFirstSelectSyrup = false;
				if(menuLayer!=null){
					menuLayer.MakeFinish(MenuLayer.syrup10g);
				}
			}

			if (!m_isNextReady)
			{
				m_isNextReady = true;
				StepEnd();
			}

			m_isSelectSyrup = false;
		}

		/// <summary>
		/// Same flow as SelectCandy, applied to fruits.
		/// </summary>
		public void SelectFruits(GameObject go)
		{
			if (m_prevFruits != null && m_prevFruits.name == go.name)
			{
				return;
			}
			Debug.Log("======OnClickCallback");

			RewardManager m_RewardManager = fruitsScroll.GetComponent<RewardManager>();
			if (m_RewardManager != null)
			{
				bool input = m_RewardManager.Requeset(go);
				Debug.Log("======request===" + input);
				if (input)
				{
					return;
				}
			}

			if (m_isSelectFruits == true)
			{
				return;
			}

			m_isSelectFruits = true;

			m_SelectFruits = int.Parse(go.name);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1.0f, 0.0f);
			if(ClickCount>=1){
				ClickCount = 0;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_3(), 1.0f, 0.0f);
			}else{
				ClickCount++;
			}

			if (m_prevFruits != null)
			{
				m_prevFruits.transform.Find("right").gameObject.SetActive(false);
			}
			go.transform.Find("right").gameObject.SetActive(true);
			m_prevFruits = go;
			m_isCreateFruits = true;

			if (!m_touchGuide) {
				m_touchGuide = true;					
				GuideManager.Instance.ShowGuideTouch (waffle.transform.position, true);
			}

			if (!m_isNextReady)
			{
				m_isNextReady = true;
				StepEnd();
			}

			m_isSelectFruits = false;
		}

		/// <summary>
		/// Same flow as SelectCandy, applied to sprinkles.
		/// </summary>
		public void SelectSprincle(GameObject go)
		{
			if (m_prevSprincle != null && m_prevSprincle.name == go.name)
			{
				return;
			}
			Debug.Log("======OnClickCallback");

			RewardManager m_RewardManager = sprincleScroll.GetComponent<RewardManager>();
			if (m_RewardManager != null)
			{
				bool input = m_RewardManager.Requeset(go);
				Debug.Log("======request===" + input);
				if (input)
				{
					return;
				}
			}

			if (m_isSelectSprincle == true)
			{
				return;
			}

			m_isSelectSprincle = true;

			m_SelectSprincle = int.Parse(go.name);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1.0f, 0.0f);
			if(ClickCount>=1){
				ClickCount = 0;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_3(), 1.0f, 0.0f);
			}else{
				ClickCount++;
			}

			if (m_prevSprincle != null)
			{
				m_prevSprincle.transform.Find("right").gameObject.SetActive(false);
			}
			go.transform.Find("right").gameObject.SetActive(true);
			m_prevSprincle = go;

			m_isCreateSprincle = true;

			if (!m_touchGuide) {
				m_touchGuide = true;					
				GuideManager.Instance.ShowGuideTouch (waffle.transform.position, true);
			}

			if (!m_isNextReady)
			{
				m_isNextReady = true;
				StepEnd();
			}

			m_isSelectSprincle = false;
		}

		/// <summary>
		/// Disarms all three placement kinds; syrup has no placement flag.
		/// </summary>
		private void StopCreate()
		{
			m_isCreateCandy = false;
			m_isCreateFruits = false;
			m_isCreateSprincle = false;
		}

		/// <summary>
		/// Closes whichever bars are active with DisappearFunc(true), hands the choices to Step11
		/// and moves on.
		/// </summary>
		private void nextButtonClick()
		{
			hideResetButton();
			if (toggleGroup)
			{
				toggleGroup.SetActive(false);
				CloseToggle();
				if (sprincleScroll.activeSelf)
				{
					sprincleScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
				}
				if (candyScroll.activeSelf)
				{
					candyScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
				}
				if (fruitsScroll.activeSelf)
				{
					fruitsScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
				}
				if (syrupScroll.activeSelf)
				{
					syrupScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
				}
			}

			// Step11 must be a sibling named Step11. Its Start reads these two fields, so they are
			// set before goStep(11).
			Transform step11 = this.transform.parent.Find("Step11");
			step11.GetComponent<Step11>().SelectMakerNum = SelectMakerNum;
			step11.GetComponent<Step11>().SelectSyrup = m_SelectSyrup;

			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_clock_claps, 1.0f, 0.0f);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_voila_cant_wait_to_try, 1.0f, 0.0f);

			goStep(11);
		}
	}
}
