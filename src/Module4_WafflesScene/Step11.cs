/*
 * Runs the eating stage. Start shows the waffle for SelectMakerNum and the syrup chosen in Step10,
 * and eating begins once InitCount has been called four times. onEatButtonClick captures the
 * screen into a RenderTexturePainter on finalFood and hides the original layers. After that,
 * Update lets clicks on area erase the picture while PaintCompleteChecker tracks progress. At 90
 * percent StepEnd plays a burp and offers eat-again, which resets painter and checker; the next
 * button saves progress and returns to the choose scene.
 */
using UnityEngine;

namespace Module4_WafflesScene
{
	public class Step11 : StepBase
	{
		public GameObject waffle;
		public GameObject waffle1;
		public GameObject waffle2;
		public GameObject waffle3;
		public GameObject deco;
		public GameObject syrup;
		public GameObject area;
		public GameObject finalFood;

		public int SelectMakerNum;
		public int SelectSyrup;

		public LayerMask FoodLayerMask = -1;

		private bool m_isEat;
		private bool m_isEatFinish;
		private bool m_isInitEat;

		void Start()
		{
			waffle1.SetActive(false);
			waffle2.SetActive(false);
			waffle3.SetActive(false);
			if (SelectMakerNum == 1) {
				waffle1.SetActive (true);
				waffle= waffle1;
			} else if (SelectMakerNum == 2) {
				waffle2.SetActive (true);
				waffle =waffle2;
			} else if (SelectMakerNum == 3) {
				waffle3.SetActive (true);
				waffle =waffle3;
			}
			if (syrup)
			{
				// Step10 leaves SelectSyrup at -1 when nothing was chosen. Values below 2 hide the
				// layer, while 3, for example, loads syrup/3.png.
				if (SelectSyrup >= 2)
				{
					syrup.SetActive(true);
					string url = "4Waffles_cut/10-11/syrup/" + SelectSyrup + ".png";
					syrup.GetComponent<DynamicAsset>().url = url;
				}
				else
				{
					syrup.SetActive(false);
				}
			}
			if (deco) {
				deco.transform.position = waffle.transform.position;
			}
			_nextButtonClick += nextButtonClick;
			showEatButton();
		}

		void Update()
		{
			EatFood();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Messenger.AddListener("EVENT_CLICK_EATAGAIN_BTN", onEatAgainButtonClick);
		}
		protected override void OnDisable()
		{
			base.OnDisable();
			Messenger.RemoveListener("EVENT_CLICK_EATAGAIN_BTN", onEatAgainButtonClick);
		}
		void onEatButtonClick()
		{
			hideNextButton();
			Invoke("hideEatButton", 3f);

			finalFood.SetActive(true);
			CaptureFood();
			m_isEat = true;
			Debug.Log("到这里了！");
		}

		void onEatAgainButtonClick()
		{
			hideEatAgainButton();

			finalFood.GetComponent<RenderTexturePainter>().ResetCanvas();
			finalFood.GetComponent<PaintCompleteChecker>().Reset();

			m_isEatFinish = false;
			m_isEat = true;
			Debug.Log("到这里了！");
		}

		private void CaptureFood()
		{
			// The capture is taken while waffle, syrup and deco are still visible, then they are
			// hidden so only the painted copy remains.
			finalFood.GetComponent<RenderTexturePainter>().sourceTexture = finalFood.GetComponent<ScreenCapture>().CaptureTexture2D(false);
			finalFood.GetComponent<RenderTexturePainter>().Init();
			waffle.SetActive(false);
			syrup.SetActive(false);
			deco.SetActive(false);
		}

		private void EatFood()
		{
			if (m_isEatFinish)
			{
				return;
			}
			if (m_isEat == false)
			{
				return;
			}
			// Runs once. The eat-again path resets the checker itself without clearing this flag.
			if (!m_isInitEat)
			{
				m_isInitEat = true;
				finalFood.SetActive(true);
				finalFood.GetComponent<PaintCompleteChecker>().Reset();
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
						if (touches[0].gameObject == area)
						{
							canDraw = true;
						}
					}
				}

				if (canDraw == false)
				{
					return;
				}

				// Painter and checker get the same screen point, so the erased pixels and the
				// progress stay in step.
				finalFood.GetComponent<RenderTexturePainter>().ClickDraw(Input.mousePosition);
				finalFood.GetComponent<PaintCompleteChecker>().ClickDraw(Input.mousePosition, null, false);


				GameObject EatCrumb = Instantiate(Resources.Load("Prefab/EatCrumb")) as GameObject;
				EatCrumb.transform.SetParent(finalFood.transform.parent);
				EatCrumb.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				EatCrumb.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = frontsortingLayerName;
				EatCrumb.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 400;
				EatCrumb.GetComponent<ParticleSystem>().Play();
				AudioManager.Instance.PlayMusic(SoundConfig.Sound_monster_eat, 1.0f, false, false);
			}

			// Checked every frame while eating, not only on clicks; 0.9 means 90 percent has been
			// cleared.
			if (finalFood.GetComponent<PaintCompleteChecker>().Progress >= 0.9f)
			{
				finalFood.GetComponent<RenderTexturePainter>().ShowScribbleComplete();
				Debug.Log("吃完了！");

				m_isEatFinish = true;
				m_isEat = false;

				if (m_isEatFinish)
				{
					StepEnd();
				}
			}
		}

		protected override void StepEnd()
		{
			base.StepEnd();
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_burp, 1.0f, 0.0f);
			showEatAgainButton();
		}

		private void nextButtonClick()
		{
			UnlockManager.instance.SaveLvCompleteCount();
			MySceneManager.Instance.ReplaceScene("0_3_ChooseScene", 0f, false);
		}

		/// <summary>
		/// m_initCount belongs to the base class. The fourth call, and any later call, starts
		/// eating.
		/// </summary>
		public void InitCount()
		{
			m_initCount++;
			Debug.Log("m_initCount==========" + m_initCount);
			if (m_initCount >= 4)
			{
				onEatButtonClick();
			}
		}
	}
}
