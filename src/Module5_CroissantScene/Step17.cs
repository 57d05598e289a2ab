/*
 * Runs the final eating step. Start loads the filling and jam sprites from the indices Step16
 * writes in; after InitCount has been called five times, the eat path captures the plate into a
 * texture for the painter and swaps the real food for empty containers. From then on Update lets
 * each click on the area collider paint away part of that texture with a crumb burst, and once the
 * PaintCompleteChecker passes 93% the step ends with a burp and an eat-again button. Eat again
 * resets the canvas and checker so eating restarts; the next button saves progress and returns to
 * the choose scene.
 */
using UnityEngine;

namespace Module5_CroissantScene
{
	public class Step17 : StepBase
	{
		public GameObject area;
		public GameObject finalFood;
		public GameObject croissant;
		public GameObject filling;
		public GameObject butter;
		public GameObject emptybutter;
		public GameObject jam;
		public GameObject emptyjam;
		public LayerMask FoodLayerMask = -1;

		public int m_SelectFilling=-1;
		public int m_SelectJam=-1;

		bool m_isEat;
		bool m_isEatFinish;
		bool m_isInitEat;

		void Start()
		{
			filling.GetComponent<DynamicAsset>().url = "5Chocolate_Croissant_cut/15-17/" + m_SelectFilling + ".png";
			jam.GetComponent<DynamicAsset>().url = "5Chocolate_Croissant_cut/15-17/jam/" + m_SelectJam + ".png";

			_nextButtonClick += nextButtonClick;
            showEatButton();
		}

		void Update ()
		{
			EatFood();
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// Added on enable and removed on disable, so the eat-again event only reaches this
			// step while it is active.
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
            // Invoke finds hideEatButton by its name string, so renaming that method would break
            // this 3-second delayed call without a compile error.
            base.Invoke("hideEatButton", 3);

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

		void CaptureFood()
        {
            // The capture is taken while the real croissant, butter and jam are still shown; they
            // are hidden afterwards, so only the captured picture is eaten.
            finalFood.GetComponent<RenderTexturePainter>().sourceTexture = finalFood.GetComponent<ScreenCapture>().CaptureTexture2D();
			finalFood.GetComponent<RenderTexturePainter>().Init();
    
            croissant.SetActive(false);
            butter.SetActive(false);
            jam.SetActive(false);
    
            emptybutter.SetActive(true);
            emptyjam.SetActive(true);
        }

        void EatFood()
        {
            if (m_isEatFinish)
            {
                return;
            }
            if (m_isEat == false)
            {
				return;
            }

			// One-time setup on the first eating frame; eat again does its own reset and does not
			// repeat this.
			if (!m_isInitEat)
			{
				m_isInitEat = true;
				finalFood.SetActive(true);
				finalFood.GetComponent<PaintCompleteChecker>().Reset();
			}

            if (Input.GetMouseButtonDown(0))
            {
                Collider2D[] resultArray = null;
                bool isHitFood = false;
                resultArray = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), FoodLayerMask);
                // Only the first collider found is compared with area, so a click whose first hit
                // is another collider in FoodLayerMask is ignored.
                if (resultArray != null && resultArray.Length > 0 && resultArray[0].gameObject == area)
                {
                    isHitFood = true;
                }

                if (!isHitFood)
                {
                    return;
                }

                finalFood.GetComponent<RenderTexturePainter>().ClickDraw(Input.mousePosition);
                finalFood.GetComponent<PaintCompleteChecker>().ClickDraw(Input.mousePosition);

                GameObject go = Instantiate(Resources.Load("Prefab/EatCrumb")) as GameObject;
                go.transform.SetParent(finalFood.transform.parent);
                go.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                go.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = frontsortingLayerName;
                go.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 400;
                go.GetComponent<ParticleSystem>().Play();
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_monster_eat, 1, false);
            }

            // Checked on every eating frame, not only on clicks; the 0.93 threshold lets the last
            // 7% stay unpainted.
            if (finalFood.GetComponent<PaintCompleteChecker>().Progress >= 0.93f)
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
		/// <summary>
		/// Adds the burp and the eat-again button after the base step-end handling.
		/// </summary>
		protected override void StepEnd()
		{
			base.StepEnd();
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_burp, 1, 0);



			showEatAgainButton();
		}

		void nextButtonClick()
		{
			UnlockManager.instance.SaveLvCompleteCount();
			MySceneManager.Instance.ReplaceScene("0_3_ChooseScene",0);
		}

        public void InitCount()
        {
            m_initCount++;
            Debug.Log("m_initCount==========" + m_initCount);
            // Eating starts on the fifth call; each call logs the running count.
            if (m_initCount >= 5)
            {
                onEatButtonClick();
            }
        }

	}
}
