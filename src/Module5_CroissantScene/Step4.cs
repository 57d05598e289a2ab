/*
 * Runs a grating step: the player drags the cheese onto the grater and holds it there for 6
 * seconds of accumulated rubbing. Grater hover events call RaspCheese, which drops crumb1–crumb4
 * into the bowl at progress 0.25, 0.5, 0.75 and 1. Hover-out and end-drag pause progress. At
 * completion, the item is marked finished on the menu and the cheese and grater leave the scene.
 * Moving to step 5 happens through the next-button callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Module5_CroissantScene
{
    public class Step4 : StepBase
    {
        /// <summary>
        /// The switches react only when this object is named "Cheese". It needs MySpriteDrag and
        /// MixLogic components.
        /// </summary>
        public GameObject cheese;
        public GameObject grater;
        public GameObject bowl;
        /// <summary>
        /// The four crumb objects start hidden. Each one is revealed and dropped onto the bowl's y
        /// position at its stage.
        /// </summary>
        public GameObject crumb1;
        public GameObject crumb2;
        public GameObject crumb3;
        public GameObject crumb4;


        private bool m_isRaspCheese;
        private bool m_isRaspCheeseFinish;
        private bool m_isBlender1Finish;
        private bool m_isOnBlender1Mix;
        private bool m_isBlender1Trigger;
        private bool m_isBlender1Step0;
        private bool m_isBlender1Step1;
        private bool m_isBlender1Step2;
        private bool m_isBlender1Step3;
        private float m_Blender1Process;
        private float m_Blender1Timer;
        private int m_raspCheeseCount;

        Vector3 pos1 = Vector3.zero;
        Vector3 pos2 = Vector3.zero;

        /// <summary>
        /// For example, after 3 s of rubbing the progress is 0.5, and the next hover call drops
        /// crumb2.
        /// </summary>
        private float m_Blender1TotalTime = 6f;
        void Start()
        {
            if (grater)
            {
                grater.GetComponent<PourLogic>().OnHoverEvent += OnGraterHover;
                pos1 = grater.transform.Find("pos1").position;
                pos2 = grater.transform.Find("pos2").position;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_Then_grind_100butter);
                Movein(grater, 0.8f, 10);
            }
            // Hidden at start so each crumb appears only when its stage is reached.
            if (crumb1)
            {
                crumb1.SetActive(false);
            }
            if (crumb2)
            {
                crumb2.SetActive(false);
            }
            if (crumb3)
            {
                crumb3.SetActive(false);
            }
            if (crumb4)
            {
                crumb4.SetActive(false);
            }
            if (cheese && cheese.GetComponent<MySpriteDrag>())
            {
                // Step4 overrides only the end-drag handler. The begin-drag and tween-back
                // subscriptions use the StepBase behaviour.
                cheese.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                cheese.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                cheese.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                cheese.GetComponent<MixLogic>().OnHoverOutEvent += OnGraterHoverOut;
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(cheese.transform.position, grater.transform.position);
                };
                Movein(cheese, 0.8f, 10);
            }

            // Step 5 is reached only through this callback, not directly from StepEnd.
            this._nextButtonClick += nextButtonClick;
        }

        void Update()
        {
            Blender1Progress();
        }

        protected override void OnEndDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnEndDragActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name)
            {
                case "Cheese":
                    // Releasing the cheese pauses progress and stops the looping rubbing sound.
                    // The timer is kept.
                    m_isOnBlender1Mix = false;
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_rubbing);
                    break;
            }
        }

        private void OnGraterHover(GameObject go)
        {
            switch (go.name)
            {
                case "Cheese":
                    RaspCheese();
                    break;
                default:
                    break;
            }
        }

        private void OnGraterHoverOut(GameObject go)
        {
            switch (go.name)
            {
                case "Cheese":
                    Blender1HoverOut();
                    break;
                default:
                    break;
            }
        }

        private void Blender1Progress()
        {
            if (m_isBlender1Finish)
            {
                return;
            }
            if (m_isOnBlender1Mix)
            {
                // Clamped to 1. The value is read only by RaspCheese, so completion waits for a
                // hover call.
                m_Blender1Process = m_Blender1Timer / m_Blender1TotalTime >= 1 ? 1 : m_Blender1Timer / m_Blender1TotalTime;
                // Logs on every frame while rubbing is active.
                Debug.Log("m_Blender1Process==============" + m_Blender1Process);
                m_Blender1Timer += Time.deltaTime;
            }
        }
        private void Blender1HoverOut()
        {
            m_isOnBlender1Mix = false;
            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_rubbing);
        }

        /// <summary>
        /// Runs on each grater hover call with the cheese. As in the stirring step, the first call
        /// only arms the step, and later calls start the rubbing loop and check progress.
        /// </summary>
        private void RaspCheese()
        {
            if (m_isBlender1Finish)
            {
                return;
            }
            var seq = DOTween.Sequence();
            if (!m_isBlender1Trigger)
            {
                m_isBlender1Trigger = true;
                return;
            }

            AudioManager.Instance.PlayMusic(SoundConfig.Sound_rubbing, 1, true);
            // The last crumb drops here as the step finishes. The liquid_hit sound plays when the
            // 1 s fall completes.
            if (m_Blender1Process >= 1)
            {
                crumb4.SetActive(true);
                crumb4.transform.DOMoveY(bowl.transform.position.y, 1).SetEase(Ease.InQuart).OnComplete(() =>
                {
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);
                });
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_rubbing);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding, 1, 0);
                m_isBlender1Finish = true;
                if (menuLayer)
                {
                    // MakeFinish is called only when a menuLayer is assigned.
                    menuLayer.MakeFinish(MenuLayer.grambutter100g);
                }
                StepEnd();
            }
            else
            {
                // Checked from highest to lowest. If one call passes several thresholds, all the
                // matching crumbs start falling together.
                if (m_Blender1Process >= 0.75f && !m_isBlender1Step3)
                {
                    crumb3.SetActive(true);
                    crumb3.transform.DOMoveY(bowl.transform.position.y, 1).SetEase(Ease.InQuart).OnComplete(() =>
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);
                    });
                    m_isBlender1Step3 = true;
                }
                if (m_Blender1Process >= 0.5f && !m_isBlender1Step2)
                {
                    crumb2.SetActive(true);
                    crumb2.transform.DOMoveY(bowl.transform.position.y, 1).SetEase(Ease.InQuart).OnComplete(() =>
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);
                    });
                    m_isBlender1Step2 = true;
                }
                if (m_Blender1Process >= 0.25f && !m_isBlender1Step1)
                {
                    crumb1.SetActive(true);
                    crumb1.transform.DOMoveY(bowl.transform.position.y, 1).SetEase(Ease.InQuart).OnComplete(() =>
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);
                    });
                    m_isBlender1Step1 = true;
                }
                // Progress is never negative, so this flag is set on the first rubbing call. No
                // crumb is attached to this stage.
                if (m_Blender1Process >= 0 && !m_isBlender1Step0)
                {
                    m_isBlender1Step0 = true;
                }

                // Set after the checks, so the timer starts on the first rubbing hover call.
                m_isOnBlender1Mix = true;
            }
        }

        protected override void StepEnd()
        {
            // The grater and cheese leave together.
            if (grater)
            {
                Moveout(grater);
            }
            if (this.cheese != null)
            {
                this.cheese.GetComponent<MySpriteDrag>().enabled = false;
                this.cheese.transform.DOMoveX(10, 0.8f).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    GameObject.Destroy(this.cheese);
                    // base.StepEnd runs only after the cheese has been destroyed, and only when a
                    // cheese object is assigned.
                    base.StepEnd();
                });
            }
        }

        /// <summary>
        /// Registered in Start as _nextButtonClick and leads to step 5.
        /// </summary>
        private void nextButtonClick()
        {
            this.goStep(5);
        }
    }
}
