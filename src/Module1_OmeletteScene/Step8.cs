/*
 * Lets the player pick a topping from a scroll list and stamp copies of it onto the omelette by
 * clicking. SelectSprincle reads the chosen topping number from the item's name and enables
 * placement. CreateSprincle, called from Update, spawns a Deco prefab under deco for each accepted
 * click. A reset message clears the placed toppings and the menu's finished mark, and the next
 * button hides the list and goes to step 9.
 */
using UnityEngine;
using DG.Tweening;

namespace Module1_OmeletteScene
{
    public class Step8 : StepBase
    {
        public GameObject bg;
        public GameObject sprincleScroll;

        /// <summary>
        /// The default -1 has every bit set, so every layer is tested unless the Inspector narrows
        /// it.
        /// </summary>
        public LayerMask FoodLayerMask = -1;
        
        public GameObject omelette;
        public GameObject deco;

        bool m_isSelectSprincle = false;
        bool m_isCreateSprincle = false;
        bool m_isNextReady = false;


        /// <summary>
        /// True until a topping is placed: the first placement marks the menu item finished, and
        /// reset sets this back.
        /// </summary>
        bool m_isFirstCreateSprincle = true;

        bool m_DecoGuide = false;

        /// <summary>
        /// Toggles between 0 and 1, so the praise sound plays on every second accepted selection.
        /// </summary>
        int SprincleCount = 0;

        /// <summary>
        /// Topping number parsed from the selected item's name and used to build the sprite path.
        /// </summary>
        int m_SelectSprincle = 1;

        GameObject m_prevSprincle = null;

        float m_CreateSprincleTime = 0f;
        void Start()
        {
            _nextButtonClick += nextButtonClick;
            if (bg)
            {
                bg.GetComponent<DynamicAsset>().url = "bg_display/bg3.png";
            }

            if (sprincleScroll)
            {
                sprincleScroll.GetComponent<ScrollRectExtends>().Init();

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in);

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_veggies_meats_fruits);
            }
            if (deco)
            {
                deco.transform.position = omelette.transform.position;
            }

            showResetButton();
        }

        void Update()
        {
            CreateSprincle();
        }




        // 重置按钮
        protected override void OnEnable()
        {
            base.OnEnable();

            // The listener is added here and removed in OnDisable, so reset clicks reach this step
            // only while it is enabled.
            Messenger.AddListener("EVENT_CLICK_RESET_BTN", onResetButtonClick);

        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener("EVENT_CLICK_RESET_BTN", onResetButtonClick);
        }

        public void SelectSprincle(GameObject go)
        {
            if (m_prevSprincle != null)
            {
                // Clicking the item that is already selected does nothing.
                if (m_prevSprincle.name == go.name)
                {
                    return;
                }
            }

            Debug.Log("======OnClickCallback");
            RewardManager reward = sprincleScroll.GetComponent<RewardManager>();
            if (reward != null)
            {
                // A true result returns before any selection state changes.
                bool result = reward.Requeset(go); //请示奖励功能
                Debug.Log("======request===" + result);
                if (result)
                {
                    return;
                }
            }

            if (m_isSelectSprincle)
                return;

            if (!m_DecoGuide)
            {
                m_DecoGuide = true;
                Debug.Log("出现小手了！");
                GuideManager.Instance.ShowGuideTouch(omelette.transform.position);
            }

            m_isSelectSprincle = true;

            // Item names must be plain integers; int.Parse throws on any other name.
            m_SelectSprincle = int.Parse(go.name);

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button);

            // Example: the first pick sets the count to 1 with no praise, the second resets it to
            // 0 and plays Great1_1, and the third sets it to 1 again.
            if (SprincleCount >= 1)
            {
                SprincleCount = 0;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Great1_1());
            }
            else
            {
                SprincleCount++;
            }

            //对号的处理

            if (m_prevSprincle != null)
            {
                m_prevSprincle.transform.Find("right").gameObject.SetActive(false);
            }
            go.transform.Find("right").gameObject.SetActive(true);

            m_prevSprincle = go;

            if (!m_isCreateSprincle)
            {
                m_isCreateSprincle = true;
            }

            if (!m_isNextReady)
            {
                m_isNextReady = true;
                // Only the first successful selection calls StepEnd; m_isNextReady blocks every
                // later call.
                StepEnd();
            }
            m_isSelectSprincle = false;
        }

        void CreateSprincle()
        {
            if (!m_isCreateSprincle)
                return;

            // Enforces a 0.3 s gap between placements, measured in real time, which ignores
            // Time.timeScale; the timestamp is updated only when a click hits the omelette.
            if (Time.realtimeSinceStartup - m_CreateSprincleTime < 0.3f)
                return;

            if (Input.GetMouseButtonDown(0))
            {
                Collider2D[] cols = null;
                bool res = false;

                cols = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), FoodLayerMask);

                if (cols != null)
                {
                    if (cols.Length > 0)
                    {
                        // Only the first collider returned is compared, so a click counts only
                        // when that collider belongs to the omelette.
                        if (cols[0].gameObject == omelette)
                        {
                            res = true;
                        }
                    }
                }

                if (!res)
                    return;

                if (m_DecoGuide)
                {
                    GuideManager.Instance.RemoveGuideTouch();
                }

                m_CreateSprincleTime = Time.realtimeSinceStartup;

                GameObject subDeco = null;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.LoadingSound());

                subDeco = (Instantiate(Resources.Load("Prefab/Deco")) as GameObject);

                subDeco.transform.SetParent(deco.transform);

                subDeco.transform.localScale = Vector3.one * 0.5f;

                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                // childCount is read after parenting, so the nth topping gets z = -n/10000 (first
                // -0.0001, second -0.0002), each slightly lower z than the one before.
                subDeco.transform.position = new Vector3(pos.x, pos.y, -(deco.transform.childCount / 10000f));



                string url = "1omellette_cut/make3/1/" + m_SelectSprincle + ".png";

                subDeco.GetComponent<DynamicAsset>().url = url;


                if (m_isFirstCreateSprincle)
                {
                    m_isFirstCreateSprincle = false;

                    if (menuLayer)
                    {
                        menuLayer.MakeFinish(MenuLayer.veggiesmeats50g);
                    }
                }




            }

        }



        #region point reset or skip function

        void onResetButtonClick()
        {
            // Destroy is deferred to the end of the frame, so childCount and the indices stay
            // fixed while the loop runs.
            for (int i = 0; i < deco.transform.childCount; ++i)
            {
                Destroy(deco.transform.GetChild(i).gameObject);
            }

            if (menuLayer)
            {
                menuLayer.ResetFinish(MenuLayer.veggiesmeats50g);
            }
            // Lets the next placement after a reset mark the menu item finished again.
            m_isFirstCreateSprincle = true;
        }

        #endregion
        void nextButtonClick()
        {
			sprincleScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);

            hideResetButton();

            goStep(9);

        }

    }
}
