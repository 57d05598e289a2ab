/*
 * Runs the rolling step: the player drags a rolling pin over the dough, and time spent rolling
 * counts toward an 8-second goal. MixLogic hover events from the dough and the stick switch
 * rolling on and off. Update adds up time and pulses the dough's scale while rolling is on.
 * RollMix swaps the dough texture at half and at full progress, and at full progress the pin
 * slides out and the step ends. The next button jumps to step 11.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Module5_CroissantScene
{
    /// <summary>
    /// step10:rolling the pin across the dough
    /// </summary>
    public class Step10 : StepBase
    {
        public GameObject stick;

        public GameObject dough;

        /// <summary>
        /// m_isRollFinish stops both progress and further hover handling; m_isOnRollMix is the
        /// on/off switch that Update reads.
        /// </summary>
        private bool m_isRollFinish = false;
        private bool m_isOnRollMix = false;
        private bool m_isRollTrigger = false;
        private bool m_isRollStep0 = false;
        private bool m_isRollStep1 = false;
        private bool m_isRollStep2 = false;
        private bool m_isRollStep3 = false;
        private bool m_isRollStep4 = false;
        private bool m_isRollStep5 = false;
        private bool m_isRollStep6 = false;

        /// <summary>
        /// Progress is m_RollTimer divided by m_RollTotalTime, clamped to 1; for example, 4 s of
        /// rolling gives 0.5. m_rollPicTimer drives the scale pulse every 0.3 s.
        /// </summary>
        private float m_RollProcess = 0;
        private float m_RollTimer = 0;
        private float m_rollPicTimer = 0;
        private float m_RollTotalTime = 8.0f;
        private float m_rollPicTotalTime = 0.3f;


        void Start()
        {
            if (stick && stick.GetComponent<MySpriteDrag>())
            {
                stick.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                stick.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                stick.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                // Hover-out comes from the stick's own MixLogic, while hover-in comes from the
                // dough's.
                stick.GetComponent<MixLogic>().OnHoverOutEvent += OnDoughHoverOut;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_rolling_pin_fall, 1.0f);
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(stick.transform.position, dough.transform.position);
                };
                Movein(stick, 0.8f, 10);
            }

            if (dough)
            {
                dough.GetComponent<MixLogic>().OnHoverEvent += OnDoughHover;
            }

            // The next button goes to step 11 whether or not the roll is complete.
            _nextButtonClick += nextButtonClick;
        }

        void Update()
        {
            RollProgress();
        }

        #region eventFunction

        /// <summary>
        /// Releasing the stick pauses rolling. The timer is not reset, so progress resumes from
        /// where it stopped.
        /// </summary>
        protected override void OnEndDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnEndDragActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Stick":
                    m_isOnRollMix = false;
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_rolling_pin);
                    break;
            }
        }

        private void RollProgress()
        {
            if (m_isRollFinish)
                return;
            if (m_isOnRollMix)
            {
                m_RollProcess = m_RollTimer / m_RollTotalTime >= 1 ? 1 : m_RollTimer / m_RollTotalTime;
                // Dough scale flips between 1 and 1.1 at each interval, giving a pulse while
                // rolling.
                if (m_rollPicTimer >= m_rollPicTotalTime)
                {
                    m_rollPicTimer = 0;
                    if (dough != null)
                    {
                        if (dough.transform.localScale.x <= 1)
                        {
                            dough.transform.localScale = Vector3.one * 1.1f;
                        }
                        else
                        {
                            dough.transform.localScale = Vector3.one;
                        }
                    }
                }
                m_rollPicTimer += Time.deltaTime;
                m_RollTimer += Time.deltaTime;
            }
        }

        private void OnDoughHover(GameObject go)
        {
            switch (go.name)
            {
                case "Stick":
                    RollMix();
                    break;
            }
        }

        private void OnDoughHoverOut(GameObject go)
        {
            switch (go.name)
            {
                case "Stick":
                    StickHoverOut();
                    break;
            }
        }

        private void StickHoverOut()
        {
            m_isOnRollMix = false;
            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_rolling_pin);
        }

        #endregion


        #region Private Function

        private void RollMix()
        {
            if (m_isRollFinish)
                return;

            Sequence mySequence = DOTween.Sequence();
            // The first hover only raises the stick's sorting order and arms the trigger; rolling
            // starts from the next hover event.
            if (!m_isRollTrigger)
            {
                if (stick != null && stick.GetComponent<MySpriteDrag>())
                {
                    stick.GetComponent<SpriteRenderer>().sortingOrder = 200;
                    m_isRollTrigger = true;
                }
            }
            else
            {
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_rolling_pin);

                // Thresholds are checked here on hover rather than in Update, so the texture
                // change or finish happens on the first hover after progress reaches 0.5 or 1.
                if (m_RollProcess >= 1)
                {
                    m_isRollFinish = true;
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_rolling_pin);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding, 1.0f);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_talented, 1.0f);

                    GameObject particle = Instantiate(Resources.Load("Prefab/Finish") as GameObject);
                    particle.transform.SetParent(dough.transform);
                    particle.GetComponent<Particle2DSystem>().sortingLayerName = "UI";
                    particle.GetComponent<Particle2DSystem>().sortingOrder = 100;
                    particle.GetComponent<Particle2DSystem>().Play();
                    particle.GetComponent<Particle2DSystem>().transform.localPosition = Vector3.zero;

                    string url = "5Chocolate_Croissant_cut/9-10/flour5.png";
                    dough.GetComponent<DynamicAsset>().url = url;
                    // Scale is reset to 1 because the pulse may have left it at 1.1.
                    dough.transform.localScale = Vector3.one;
                    m_isRollStep6 = true;

                    StepEnd();
                    return;
                }
                else if (m_RollProcess >= 0.5f && !m_isRollStep2)
                {
                    string url = "5Chocolate_Croissant_cut/9-10/flour4.png";
                    dough.GetComponent<DynamicAsset>().url = url;
                    m_isRollStep2 = true;
                }
                if (m_RollProcess >= 0 && !m_isRollStep0)
                {
                    m_isRollStep0 = true;
                }
                m_isOnRollMix = true;
            }
        }

        #endregion

        /// <summary>
        /// The stick slides off to x = 10 and is destroyed; base.StepEnd runs only after that tween
        /// completes.
        /// </summary>
        protected override void StepEnd()
        {
            if (stick != null)
            {
                stick.GetComponent<MySpriteDrag>().enabled = false;
                stick.transform.DOMoveX(10f, 0.8f).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    Destroy(stick);
                    base.StepEnd();
                });
            }
        }

        #region NextButton

        private void nextButtonClick()
        {
            goStep(11);
        }

        #endregion
    }
}
