/*
 * Runs the eating stage. Start rebuilds the drink, side dish, spoon and plate from the four
 * numbers Step10 stored on this component, using the same path and offset rules. From the seventh
 * InitCount call on, onEatButtonClick captures the scene into finalFood's painter and turns on two
 * loops driven by Update. Presses on the omelette or sweet areas paint into finalFood until its
 * checker reports 90%, and holding on the drink slides the liquid down to -2.4. Whichever loop
 * finishes second calls StepEnd, which plays a burp and shows an eat-again button whose Messenger
 * event resets both loops; the next button saves a completion count and replaces the scene.
 */
using UnityEngine;

namespace Module1_OmeletteScene
{
    public class Step11 : StepBase
    {

        public GameObject omeletteup;
        public GameObject omelettedown;
        public GameObject deco1;
        public GameObject plate;
        public GameObject spoon;
        public GameObject drink;
        public GameObject sweetplate;
        public GameObject sweet;
        public GameObject omeletteArea;
        public GameObject sweetArea;
        public GameObject finalFood;
        public Material drinkMaskMat1;
        public Material drinkMaskMat2;

        private bool m_isSweetFinish = false;
        private bool m_isOmeletteFinish = false;

        /// <summary>
        /// Eating and drinking each have an active flag and a finished flag, and StepEnd fires from
        /// whichever loop sets its finished flag while the other is already set.
        /// </summary>
        private bool m_isEat = false;
        private bool m_isEatFinish = false;
        /// <summary>
        /// This lets EatFood show finalFood and reset its checker once, on the first eating frame;
        /// eat-again resets the checker itself instead.
        /// </summary>
        private bool m_isInitEat = false;
        private bool m_isDrink = false;
        private bool m_isDrinkFinish = false;

        /// <summary>
        /// This stays true while the drinking sound plays, so the sound starts once per hold, and
        /// EndDrink stops it only if it was started.
        /// </summary>
        private bool m_isDrinkingMusic = false;

        /// <summary>
        /// Step10 writes these before this step starts; the defaults are used only if Step10 never
        /// wrote them.
        /// </summary>
        public int m_SelectDrink = 1;
        public int m_SelectSweet = 1;
        public int m_SelectSpoon = 1;
		public int m_SelectPlate;

        /// <summary>
        /// This is the content object returned by AddFood; Drink slides it down and eat-again moves
        /// it back.
        /// </summary>
        private GameObject m_drink;
        public GameObject m_cream;

        private Vector2 m_drink1MaskSize = Vector2.zero;
        private Vector2 m_drink2MaskSize = Vector2.zero;

        /// <summary>
        /// All bits are set, so by default the point tests hit colliders on every layer.
        /// </summary>
        public LayerMask FoodLayerMask = unchecked((int)0xFFFFFFFF);

        /// <summary>
        /// The liquid sinks 1 unit per second of holding, and drinking finishes when its local y
        /// reaches -2.4. For example, a liquid starting at y 0 needs 2.4 s of holding.
        /// </summary>
        private float m_drinkSpeed = 1f;
        private float m_drinkOffsetY = -2.4f;
        private Vector3 m_drinkOriPos;

        private Vector2 offsetSweet;

        void Start()
        {
            m_drink1MaskSize = new Vector2(1.76f, 4f);
            m_drink2MaskSize = new Vector2(2.05f, 3.49f);

            if (deco1)
            {
                deco1.transform.position = omelettedown.transform.position;
            }
            if (drink)
            {
                Debug.Log("m_SelectDrink============="+m_SelectDrink);
                // This uses the same decoding as Step10.SelectDrink: 12 gives the cup2 style with
                // content cup2_2 and no cream, and 5 gives cup1 with cream.
                int index1 = m_SelectDrink / 10 + 1;
                int index2 = m_SelectDrink % 10;// 杯子内容物
                string body1 = "1omellette_cut/decoration/drink/cup1_down.png";
                string front1 = "1omellette_cut/decoration/drink/cup1_on.png";
                string body2 = "1omellette_cut/decoration/drink/cup2_down.png";
                string front2 = "1omellette_cut/decoration/drink/cup2_on.png";

                if (index1 == 1)
                {
                    drink.GetComponent<Container>().maskMat = drinkMaskMat1;
                    drink.GetComponent<Container>().m_foodMaskSize = m_drink1MaskSize;
                    drink.GetComponent<Container>().AddFront(front1);
                    drink.GetComponent<Container>().AddBody(body1);

					if (index2 == 8 || index2 == 9 || index2 == 0) {
                        drink.transform.Find("Cream").gameObject.SetActive(false);
					} else {
						drink.transform.Find ("Cream").gameObject.SetActive (true);
					}
                }
                if (index1 == 2)
                {
                    drink.GetComponent<Container>().maskMat = drinkMaskMat2;
                    drink.GetComponent<Container>().m_foodMaskSize = m_drink2MaskSize;
                    drink.GetComponent<Container>().AddFront(front2);
                    drink.GetComponent<Container>().AddBody(body2);
					drink.transform.Find("Cream").gameObject.SetActive(false);
                }

                string url = "1omellette_cut/decoration/drink/cup" + index1 + "_" + index2 + ".png";
                drink.GetComponent<Container>().PourFood();
                // The object returned by AddFood and the Cream child are kept for the drinking
                // animation.
                m_drink = drink.GetComponent<Container>().AddFood(url);
                m_cream = drink.transform.Find("Cream").gameObject;
            }
            if (sweet)
            {
            	string url = "1omellette_cut/decoration/Sidedishes/" + m_SelectSweet + ".png";
            	sweet.GetComponent<DynamicAsset>().url = url;

            	// This is the same offset table as Step10.SelectSweet, so keep the two in step.
            	if (m_SelectSweet < 10)// y 为 0.25/0.5
            	{
            		offsetSweet = new Vector2(0, 0.25f);
            		if (m_SelectSweet == 4 || m_SelectSweet == 5)
            		{
            			offsetSweet = new Vector2(0, 0.5f);
            		}
            	}
            	else
            	{
            		offsetSweet = new Vector2(0, 0.8f);
            		if (m_SelectSweet == 11)
            		{
            			offsetSweet = new Vector2(0, 0.25f);
            		}
            		if (m_SelectSweet == 19)
            		{
            			offsetSweet = new Vector2(0, 1f);
            		}
            	}

            sweet.transform.localPosition = offsetSweet;
            }
            if (spoon)
            {
                string url = "1omellette_cut/decoration/spoon/"+m_SelectSpoon+".png";
                spoon.GetComponent<DynamicAsset>().url = url;
            }
            if (plate)
            {
                string url = "1omellette_cut/decoration/plate/" +m_SelectPlate+".png";
                plate.GetComponent<DynamicAsset>().url = url;
            }
            _nextButtonClick += nextButtonClick;

            showEatButton();
        }

        void Update()
        {
            EatFood();
            Drink();
            // Releasing the mouse anywhere stops the drink sound, so it starts again on the next
            // hold.
            if (Input.GetMouseButtonUp(0))
            {
                EndDrink();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The listener is added on enable and removed on disable, so the eat-again event
            // reaches this step only while it is active.
            Messenger.AddListener("EVENT_CLICK_EATAGAIN_BTN", onEatAgainButtonClick);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener("EVENT_CLICK_EATAGAIN_BTN", onEatAgainButtonClick);
        }

        /// <summary>
        /// This starts eating and drinking together. The eat button is hidden 3 s later through
        /// Invoke, which finds hideEatButton by its name string, so a rename must update the string
        /// too.
        /// </summary>
        private void onEatButtonClick()
        {
            hideNextButton();
            Invoke("hideEatButton", 3f);
            finalFood.SetActive(true);
            CaptureFood();
            m_isEat = true;
            m_isDrink = true;
            Debug.Log("到这里了！");
        }

        /// <summary>
        /// This restores the painter, the checker and the drink positions, and clears both finished
        /// flags so the same loops run again. m_isInitEat stays true, which is why the checker is
        /// reset here.
        /// </summary>
        private void onEatAgainButtonClick()
        {
            hideEatAgainButton();
            finalFood.GetComponent<RenderTexturePainter>().ResetCanvas();
            finalFood.GetComponent<PaintCompleteChecker>().Reset();

            m_drink.transform.localPosition = m_drinkOriPos;
            m_cream.transform.localPosition = m_drinkOriPos;

            m_isEatFinish = false;
            m_isDrinkFinish = false;

            m_isEat = true;
            m_isDrink = true;
            Debug.Log("到这里了！");
        }

        /// <summary>
        /// Drink and spoon are hidden only for the capture, so the painter's source texture holds
        /// the rest of the scene. Afterwards the drink's sprites move to the front sorting layer
        /// and the food objects are hidden, leaving finalFood to show them.
        /// </summary>
        private void CaptureFood()
        {
            drink.SetActive(false);
            spoon.SetActive(false);
            finalFood.GetComponent<RenderTexturePainter>().sourceTexture = finalFood.GetComponent<ScreenCapture>().CaptureTexture2D();
            finalFood.GetComponent<RenderTexturePainter>().Init();
            spoon.SetActive(true);
            drink.SetActive(true);

            SpriteRenderer[] subDrink = drink.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in subDrink)
            {
                sr.sortingLayerName = frontsortingLayerName;
            }
            omeletteup.SetActive(false);
            omelettedown.SetActive(false);
            deco1.SetActive(false);
            sweet.SetActive(false);
        }

        private void EatFood()
        {
            if (m_isEatFinish)
            {
                return;
            }

            if (!m_isEat)
            {
                return;
            }

            if (!m_isInitEat)
            {
                m_isInitEat = true;
                finalFood.SetActive(true);
                finalFood.GetComponent<PaintCompleteChecker>().Reset();
            }

            // A press counts only over omeletteArea or sweetArea, judged by the first collider
            // OverlapPointAll returns. Each counted press paints at the cursor, spawns a crumb
            // effect there at sorting order 400, and plays the eating sound.
            if (Input.GetMouseButtonDown(0))
            {
                Collider2D[] cols = null;
                bool isSelect = false;

                cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), FoodLayerMask);
                if (cols != null && cols.Length > 0)
                {
                    if (cols[0].gameObject == omeletteArea || cols[0].gameObject == sweetArea)
                    {
                        isSelect = true;
                    }
                }

                if (!isSelect)
                {
                    return;
                }

                finalFood.GetComponent<RenderTexturePainter>().ClickDraw(Input.mousePosition);
                finalFood.GetComponent<PaintCompleteChecker>().ClickDraw(Input.mousePosition);
                GameObject GO = Instantiate(Resources.Load("Prefab/EatCrumb")) as GameObject; //用了Instantiate GameObject会变成克隆体
                GO.transform.SetParent(finalFood.transform.parent);
                GO.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                GO.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = frontsortingLayerName;
                GO.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 400;
                GO.GetComponent<ParticleSystem>().Play();
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_monster_eat, 1, false, false);
            }

            // This is checked on every eating frame, not just on presses; at 90% progress the
            // scribble finish is shown and eating stops.
            if (finalFood.GetComponent<PaintCompleteChecker>().Progress >= 0.9f)
            {
                finalFood.GetComponent<RenderTexturePainter>().ShowScribbleComplete();
                Debug.Log("吃完了！");
                m_isEatFinish = true;
                m_isEat = false;
                if (m_isEatFinish && m_isDrinkFinish)
                {
                    StepEnd();
                }
            }
        }

        private void Drink()
        {
            if (m_isDrinkFinish)
            {
                return;
            }
            if (!m_isDrink)
            {
                return;
            }
            // Holding counts, not just the press frame, so the liquid keeps sinking while the
            // cursor stays on the drink collider.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) // Input.GetMouseButton(0) 为鼠标按住状态
            {
                Collider2D[] cols = null;
                bool isSelect = false;
                cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), FoodLayerMask);
                if (cols != null && cols.Length > 0)
                {
                    if (cols[0].gameObject == drink)
                    {
                        isSelect = true;
                    }
                }
                if (!isSelect)
                {
                    return;
                }

                if (m_drink)
                {
                    if (!m_isDrinkingMusic)
                    {
                        m_isDrinkingMusic = true;
                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_drink, 1, false, false);
                    }

                    // The cream moves with the liquid only when it is shown, and whether it is
                    // shown depends on the cup style and content chosen.
                    m_drink.transform.localPosition = m_drink.transform.localPosition + Vector3.down * m_drinkSpeed * Time.deltaTime;
                    if (m_cream.activeSelf)
                    {
                        m_cream.transform.localPosition = m_cream.transform.localPosition + Vector3.down * m_drinkSpeed * Time.deltaTime;
                    }
                    // EndDrink is called here because the button may still be held when the drink
                    // runs out.
                    if (m_drink.transform.localPosition.y <= m_drinkOffsetY)
                    {
                        m_isDrink = false;
                        m_isDrinkFinish = true;
                        EndDrink();

                        if (m_isEatFinish && m_isDrinkFinish)
                        {
                            StepEnd();
                        }
                    }
                }
            }
        }

        private void EndDrink()
        {
            if (m_isDrinkingMusic)
            {
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_drink);
                m_isDrinkingMusic = false;
            }

        }

        /// <summary>
        /// Every finished round plays the burp and offers eat-again after the base step end.
        /// </summary>
        protected override void StepEnd()
        {
            base.StepEnd();
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_burp, 1f, 0f);
            showEatAgainButton();
        }

        private void nextButtonClick()
        {
            // This records a completed level before leaving for the choose scene.
            UnlockManager.instance.SaveLvCompleteCount();
            MySceneManager.Instance.ReplaceScene("0_3_ChooseScene");
        }

        /// <summary>
        /// Each call counts one, and any call from the seventh on runs onEatButtonClick, because
        /// the count keeps growing past 7.
        /// </summary>
        public void InitCount()
        {
            m_initCount++;
            Debug.Log("m_initCount==========" + m_initCount);
            if (m_initCount >= 7)
            {
                onEatButtonClick();
            }
        }
    }
}
