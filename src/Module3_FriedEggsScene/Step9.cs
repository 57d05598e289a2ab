/*
 * Final eating step. Start rebuilds the plate from selectMold and isFront as Step8 left it, picks
 * finalFood1 or finalFood2 and the matching eat areas, and shows the eat button. Eating begins in
 * onEatButtonClick, which InitCount calls from its fourth call on: the view is captured into
 * finalFood's RenderTexturePainter and the separate egg and bacon objects are hidden. Each frame
 * EatFood paints a bite where a click lands on an eat area, spawns a crumb particle and plays a
 * sound. At 85% progress it ends the step and offers an eat-again button, which resets the painter
 * and checker so eating can repeat.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Module3_FriedEggsScene
{
    public class Step9 : StepBase
    {

        public CanvasScaler referenceCanvas;
        /// <summary>
        /// 前一界面选择的Mold
        /// </summary>
        public int selectMold;

        public GameObject friedegg1;
        public GameObject friedegg2;
        public GameObject bigPlate;
        public GameObject bacon1;
        public GameObject bacon2;
        public GameObject finalFood;

        public GameObject finalFood1;
        public GameObject finalFood2;
        /// <summary>
        /// Colliders where a click counts as a bite; Start switches the first three by mold, and
        /// eatArea4 is left as set in the scene.
        /// </summary>
        public GameObject eatArea1, eatArea2, eatArea3,eatArea4;

        /// <summary>
        /// m_isEat means eating is active, m_isEatFinish stops bites until eat-again, and
        /// m_isInitEat makes the first eating frame's setup run once.
        /// </summary>
        bool m_isEat = false;
        bool m_isEatFinish = false;
        bool m_isInitEat = false;

        /// <summary>
        /// 培根是否正面
        /// </summary>
        public bool isFront = true;

        /// <summary>
        /// -1 sets every bit, so by default colliders on all layers are tested.
        /// </summary>
        public LayerMask FoodLayerMask = -1;

        // Use this for initialization
        void Start()
        {
            //吃
            string food2Path = "3FriedEggsBacon_cut/make2/" + selectMold + ".png";
            // Uses the same mold split as Step8 and picks the matching finished-food object.
            if (selectMold <= 4)//Normal蛋
            {
                friedegg1.GetComponent<DynamicAsset>().url = food2Path;
                friedegg2.GetComponent<DynamicAsset>().url = food2Path;
                finalFood = finalFood1;
            }
            else
            {
                friedegg1.GetComponent<DynamicAsset>().url = food2Path;
                finalFood = finalFood2;
            }
            if (selectMold <= 4)//Normal蛋
            {
                friedegg1.transform.position = new Vector3(-1 * referenceCanvas.transform.localScale.x * 100, bigPlate.transform.position.y +0.5f*referenceCanvas.transform.localScale.y * 100, 0);
                friedegg2.transform.position = new Vector3(1 * referenceCanvas.transform.localScale.x * 100, bigPlate.transform.position.y+ 0.5f * referenceCanvas.transform.localScale.y * 100, 0);
                friedegg1.SetActive(true);
                friedegg2.SetActive(true);
                // Two eggs get one eat area each; the single egg shape uses eatArea3.
                eatArea1.SetActive(true);
                eatArea2.SetActive(true);
                eatArea3.SetActive(false);
            }
            else//Eggshape蛋
            {
                friedegg1.transform.position = new Vector3(0, bigPlate.transform.position.y + 0.4f * referenceCanvas.transform.localScale.y*100, 0);
                friedegg1.SetActive(true);
                friedegg2.SetActive(false);
                eatArea1.SetActive(false);
                eatArea2.SetActive(false);
                eatArea3.SetActive(true);
            }

            if (bacon1)
            {
                if (selectMold <= 4)//Normal蛋
                {
                    // These copy the end positions and ±15° tilts of Step8's carries, so the plate
                    // looks the same as when it was left.
                    bacon1.transform.position = bigPlate.transform.position + new Vector3(0, -0.8f, 0);
                }
                else //Eggshape蛋
                {
                    bacon1.transform.position = bigPlate.transform.position + new Vector3(0, -0.7f, 0);
                    bacon1.transform.Rotate(new Vector3(0, 0, 1), -15);
                }
            }
            if (bacon2)
            {
                if (selectMold <= 4)//Normal蛋
                {
                    bacon2.transform.position = bigPlate.transform.position + new Vector3(0, -0.3f, 0);
                }
                else //Eggshape蛋
                {
                    bacon2.transform.position = bigPlate.transform.position + new Vector3(0, -0.7f, 0);
                    bacon2.transform.Rotate(new Vector3(0, 0, 1), 15);
                }
            }
            // For example, bacon1 at 10 and bacon2 at 20 become 20 and 10.
            if (!isFront)
            {
                int s = bacon1.GetComponent<SpriteRenderer>().sortingOrder;
                bacon1.GetComponent<SpriteRenderer>().sortingOrder = bacon2.GetComponent<SpriteRenderer>().sortingOrder;
                bacon2.GetComponent<SpriteRenderer>().sortingOrder = s;
            }

            _nextButtonClick += nextButtonClick;

            showEatButton();
        }

        // Update is called once per frame
        void Update()
        {
            EatFood();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Added here and removed in OnDisable, so re-enabling does not register the handler
            // twice.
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
            // Invoke finds hideEatButton by name and calls it 3 s later.
            Invoke("hideEatButton", 3);
            finalFood.SetActive(true);
            // The capture is done before m_isEat is set, so the painter is ready before EatFood
            // starts painting.
            CaptureFood();
            m_isEat = true;
            Debug.Log("到这里了！");
        }

        void onEatAgainButtonClick()
        {
            hideEatAgainButton();
            // m_isEatFinish is cleared and m_isEat set again, so EatFood takes bites again on the
            // next frame.
            finalFood.GetComponent<RenderTexturePainter>().ResetCanvas();
            finalFood.GetComponent<PaintCompleteChecker>().Reset();
            m_isEatFinish = false;
            m_isEat = true;
            Debug.Log("到这里了！");
        }


        void CaptureFood()
        {
            // The capture runs while the egg and bacon objects are still active, and the painter
            // then takes their place once they are hidden.
            finalFood.GetComponent<RenderTexturePainter>().sourceTexture = finalFood.GetComponent<ScreenCapture>().CaptureTexture2D(false);
            finalFood.GetComponent<RenderTexturePainter>().Init();

            friedegg1.SetActive(false);
            friedegg2.SetActive(false);
            bacon1.SetActive(false);
            bacon2.SetActive(false);
        }

        void EatFood()
        {
            if (m_isEatFinish)
                return;
            if (!m_isEat)
                return;
            // This one-time setup is not repeated by eat-again, which does its own reset.
            if (!m_isInitEat)
            {
                m_isInitEat = true;
                finalFood.SetActive(true);
                finalFood.GetComponent<PaintCompleteChecker>().Reset();
            }
            if (Input.GetMouseButtonDown(0))
            {
                Collider2D[] colliders = null;

                bool isFoodCollider = false;
                // The mouse point is turned into a world point and tested against FoodLayerMask;
                // only colliders[0] is compared, so a bite counts only when the first collider
                // returned is an eat area.
                colliders = Physics2D.OverlapPointAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), FoodLayerMask);
                if (colliders != null && colliders.Length > 0)
                {
                    if (colliders[0].gameObject == eatArea1 || colliders[0].gameObject == eatArea2 || colliders[0].gameObject == eatArea3 || colliders[0].gameObject == eatArea4)
                    {
                        isFoodCollider = true;
                    }
                }
                if (!isFoodCollider)
                    return;
                // The painter and the checker get the same screen point, so progress follows the
                // painted bites.
                finalFood.GetComponent<RenderTexturePainter>().ClickDraw(Input.mousePosition, null, null, 1.5f);
                finalFood.GetComponent<PaintCompleteChecker>().ClickDraw(Input.mousePosition);
                // The crumb effect is placed next to finalFood under the same parent and drawn on
                // the front layer at order 400.
                GameObject particle = GameObject.Instantiate(Resources.Load("Prefab/EatCrumb")) as GameObject;
                particle.transform.SetParent(finalFood.transform.parent);
                particle.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = frontsortingLayerName;
                particle.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 400;
                particle.GetComponent<ParticleSystem>().Play();
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_monster_eat);
            }

            // Checked every eating frame, not only on clicks; progress of 0.85 or more ends
            // eating.
            if (finalFood.GetComponent<PaintCompleteChecker>().Progress >= 0.85f)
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
        /// Runs the base step end, then plays the burp and shows the eat-again button.
        /// </summary>
        protected override void StepEnd()
        {
            base.StepEnd();
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_burp);
            showEatAgainButton();
        }

        void nextButtonClick()
        {
            // The level completion is saved before leaving for the choose scene.
            UnlockManager.instance.SaveLvCompleteCount();
            MySceneManager.Instance.ReplaceScene("0_3_ChooseScene");
        }
        public void InitCount()
        {
            m_initCount++;
            Debug.Log("m_initCount=========="+ m_initCount);
            // Eating starts from the fourth call on; each later call runs onEatButtonClick again.
            if (m_initCount >= 4)
            {
                onEatButtonClick();
            }
        }
    }
}
