/*
 * Runs the final eating step, in which a spoon takes bites from a bowl of cornflakes. Eating is
 * enabled by onEatButtonClick, reached through InitCount on the bowl's third dynamic load. It
 * captures the bowl into a texture for RenderTexturePainter and into a sprite for the spoonful.
 * Each of five position markers can be bitten once through its hover event. A bite paints at that
 * point, checks progress and plays the spoon's return animation. After all five bites or 97%
 * painted, StepEnd runs at the end of that animation and offers "eat again", which clears the
 * canvas and the bite flags.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

namespace Module2_CornmealScene
{
    public class Step10: StepBase
    {
        public GameObject spoon;
        public GameObject finalFood;
        public GameObject bowl;
        public GameObject mask;

        public GameObject pos1;
        public GameObject pos2;
        public GameObject pos3;
        public GameObject pos4;
        public GameObject pos5;

        public GameObject spoonFood;
        public GameObject deco;

        /// <summary>
        /// The bowl food added in Start, kept so CaptureFood can hide it once the capture replaces
        /// it.
        /// </summary>
        GameObject m_food;

        /// <summary>
        /// m_isEat opens eating after the eat button or eat-again; m_isEatFinish blocks further
        /// bites after the last one.
        /// </summary>
        private bool m_isEat = false;
        private bool m_isEatFinish = false;

        /// <summary>
        /// Makes the first bite show finalFood and reset the progress checker once; eat-again
        /// leaves it true.
        /// </summary>
        private bool m_isInitEat = false;
        private Vector3 m_eatPos = Vector3.zero;
        /// <summary>
        /// The spoon's position before its slide-in, used as the return point after each bite.
        /// </summary>
        private Vector3 m_spoonPos = Vector3.zero;

        /// <summary>
        /// One flag per marker, so each position can be bitten only once per round.
        /// </summary>
        private bool m_eat1 = false;
        private bool m_eat2 = false;
        private bool m_eat3 = false;
        private bool m_eat4 = false;
        private bool m_eat5 = false;

        private float m_crumbTimer = 0;    //碎屑特效计时器
        private float m_crumbTotalTime = 0; //碎屑特效间隔时间

        // Use this for initialization
        void Start()
        {
            if (spoon && spoon.GetComponent<MySpriteDrag>())
            {
                spoon.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                spoon.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                spoon.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                // Recorded before Movein, so the spoon later jumps back to this starting point.
                m_spoonPos = spoon.transform.position;
                Movein(spoon, .8f, 10);
            }

            if (bowl)
            {
                string url = "2corn_flakes_cut/cornflake3.png";

                m_food = bowl.GetComponent<Container>().AddFood(url, null, false, false, 0.05f);

                // Each dynamic load in the bowl's Container calls InitCount, which starts eating
                // on the third call.
                bowl.GetComponent<Container>().dynamicLoadInit = InitCount;
            }

            if (pos1)
            {
                pos1.GetComponent<PourLogic>().OnHoverEvent += OnPos1Hover;
            }

            if (pos2)
            {
                pos2.GetComponent<PourLogic>().OnHoverEvent += OnPos2Hover;
            }

            if (pos3)
            {
                pos3.GetComponent<PourLogic>().OnHoverEvent += OnPos3Hover;
            }

            if (pos4)
            {
                pos4.GetComponent<PourLogic>().OnHoverEvent += OnPos4Hover;
            }

            if (pos5)
            {
                pos5.GetComponent<PourLogic>().OnHoverEvent += OnPos5Hover;
            }

            if (spoonFood)
            {
                spoonFood.SetActive(false);
            }

            if (deco)
            {
                // Decoration is centred on the bowl and later hidden in CaptureFood.
                deco.transform.position = bowl.transform.position;
            }

            _nextButtonClick += nextButtonClick;
            showEatButton();
        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// The eat-again listener is added and removed with enable and disable, so it only reacts
        /// while this step is active.
        /// </summary>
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

        /// <summary>
        /// All five hover handlers are the same apart from their marker, and they react only to an
        /// object named "Spoon".
        /// </summary>
        void OnPos1Hover(GameObject go)
        {
            switch (go.name)
            {
                case "Spoon":
                    EatFood(pos1);
                    break;
                default:
                    break;
            }
        }
        void OnPos2Hover(GameObject go)
        {
            switch (go.name)
            {
                case "Spoon":
                    EatFood(pos2);
                    break;
                default:
                    break;
            }
        }
        void OnPos3Hover(GameObject go)
        {
            switch (go.name)
            {
                case "Spoon":
                    EatFood(pos3);
                    break;
                default:
                    break;
            }
        }
        void OnPos4Hover(GameObject go)
        {
            switch (go.name)
            {
                case "Spoon":
                    EatFood(pos4);
                    break;
                default:
                    break;
            }
        }
        void OnPos5Hover(GameObject go)
        {
            switch (go.name)
            {
                case "Spoon":
                    EatFood(pos5);
                    break;
                default:
                    break;
            }
        }

        void onEatButtonClick()
        {
            // 隐藏下一步 以及 吃饭按钮
            hideNextButton();
            // The eat button is hidden by name after 3 s, while the next button hides at once.
            Invoke("hideEatButton", 3);

            // 最终食物可见
            finalFood.SetActive(true);
            // finalFood抓图
            CaptureFood();
            m_isEat = true;

            Debug.Log("到这里了！");
        }

        void onEatAgainButtonClick()
        {
            hideEatAgainButton();
            // Clearing the painter and checker and reopening eating starts a new round.
            // m_isInitEat stays true, so the checker is not reset again.
            finalFood.GetComponent<RenderTexturePainter>().ResetCanvas();
            finalFood.GetComponent<PaintCompleteChecker>().Reset();

            m_isEatFinish = false;
            m_isEat = true;
            m_eat1 = false;
            m_eat2 = false;
            m_eat3 = false;
            m_eat4 = false;
            m_eat5 = false;

            Debug.Log("到这里了！");
        }

        void CaptureFood()
        {
            // The spoon is hidden during capture so it is not in the image. The same capture feeds
            // the painter's source and the spoonful sprite.
            spoon.SetActive(false);
            finalFood.GetComponent<RenderTexturePainter>().sourceTexture = finalFood.GetComponent<ScreenCapture>().CaptureTexture2D();
            spoonFood.GetComponent<SpriteRenderer>().sprite = finalFood.GetComponent<ScreenCapture>().CaptureSprite();
            finalFood.GetComponent<RenderTexturePainter>().Init();
            deco.SetActive(false);
            spoon.SetActive(true);
            m_food.SetActive(false);

        }

        void EatFood(GameObject eatPos)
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

                // Reset PaintCompleteChecker
                finalFood.GetComponent<PaintCompleteChecker>().Reset();
            }

            // Unknown marker names and markers already bitten return before anything is painted.
            switch (eatPos.name)
            {
                case "pos1":
                    if (m_eat1)
                    {
                        return;
                    }
                    m_eat1 = true;
                    m_eatPos = pos1.transform.position;


                    break;
                case "pos2":
                    if (m_eat2)
                    {
                        return;
                    }
                    m_eat2 = true;
                    m_eatPos = pos2.transform.position;

                    break;
                case "pos3":
                    if (m_eat3)
                    {
                        return;
                    }
                    m_eat3 = true;
                    m_eatPos = pos3.transform.position;

                    break;
                case "pos4":
                    if (m_eat4)
                    {
                        return;
                    }
                    m_eat4 = true;
                    m_eatPos = pos4.transform.position;

                    break;
                case "pos5":
                    if (m_eat5)
                    {
                        return;
                    }
                    m_eat5 = true;
                    m_eatPos = pos5.transform.position;

                    break;
                default:

                    return;
            }

            // The world point is converted through the main camera, and the same screen point goes
            // to both the painter and the checker.
            finalFood.GetComponent<RenderTexturePainter>().ClickDraw(Camera.main.WorldToScreenPoint(m_eatPos));
            finalFood.GetComponent<PaintCompleteChecker>().ClickDraw(Camera.main.WorldToScreenPoint(m_eatPos));
            // Lines the bitten spot of the food sprite up with the spoon's trigger. With finalFood
            // at (0,0), the bite at (1,0.5) and the trigger at (3,2), spoonFood goes to (2,1.5),
            // and its spot at +(1,0.5) lands on (3,2).
            spoonFood.transform.position = finalFood.transform.position - m_eatPos + spoon.transform.Find("trigger").position;
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_spoon_icecream);
            // && binds tighter than ||, so the round ends on all five bites or on progress of at
            // least 0.97.
            if (m_eat1 && m_eat2 && m_eat3 && m_eat4 && m_eat5 || finalFood.GetComponent<PaintCompleteChecker>().Progress >= 0.97F)
            {
                finalFood.GetComponent<RenderTexturePainter>().ShowScribbleComplete();
                Debug.Log("吃完了！");
                m_isEatFinish = true;
                m_isEat = false;
            }
            // The spoon animation also runs on the final bite; StepEnd waits for its last
            // callback.
            MoveSpoon();
        }

        void MoveSpoon()
        {
            // Drag stays disabled from the start of this sequence until its last callback. This
            // covers the 0.5 s fade-in, the 1 s jump home and the 1 s fade-out.
            Sequence se = DOTween.Sequence();
            se.AppendCallback(() =>
            {
                spoon.GetComponent<MySpriteDrag>().enabled = false;
                spoonFood.SetActive(true);

            });
            se.Append(spoonFood.GetComponent<SpriteRenderer>().DOFade(1, .5f));
            se.Append(spoon.transform.DOJump(m_spoonPos, 1f, 1, 1f));
            se.AppendCallback(() =>
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_eat_cream);
                // While m_crumbTotalTime is 0 this check always passes, so every bite spawns a
                // crumb burst at the spoon's trigger.
                if (m_crumbTimer >= m_crumbTotalTime)
                {
                    m_crumbTimer = 0;
                    GameObject eatCrumb = Instantiate(Resources.Load("Prefab/EatCrumb")) as GameObject;
                    eatCrumb.transform.SetParent(finalFood.transform.parent);
                    eatCrumb.transform.position = spoon.transform.Find("trigger").position;
                    // The crumbs use the front layer at order 600 so they draw over the food.
                    eatCrumb.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = frontsortingLayerName;
                    eatCrumb.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 600;
                    eatCrumb.GetComponent<ParticleSystem>().Play();

                }
                m_crumbTimer += Time.deltaTime;
            });
            se.Append(spoonFood.GetComponent<SpriteRenderer>().DOFade(0, 1).SetEase(Ease.InCubic));
            se.AppendCallback(() =>
            {
                spoonFood.SetActive(false);
                spoon.GetComponent<MySpriteDrag>().enabled = true;
                if (m_isEatFinish)
                {
                    StepEnd();
                }
            });
        }

        /// <summary>
        /// Keeps the base end behaviour, then adds a burp and the eat-again button.
        /// </summary>
        protected override void StepEnd()
        {
            base.StepEnd();

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_burp);
            showEatAgainButton();
        }

        void nextButtonClick()
        {
            // Saves the level completion count before replacing the scene with the choose scene.
            UnlockManager.instance.SaveLvCompleteCount();
            MySceneManager.Instance.ReplaceScene("0_3_ChooseScene", 0, false);
        }
        public void InitCount()
        {
            // The third call opens eating; later calls call onEatButtonClick again.
            m_initCount++;
            Debug.Log("m_initCount==========" + m_initCount);
            if (m_initCount >= 3)
            {
                onEatButtonClick();
            }
        }
    }
}
