/*
 * Runs the waffle-baking step. Start picks every sprite for the chosen maker through
 * SelectMakerNum, shows the open maker with butter, and points the guide at it. Cover swaps in the
 * closed maker and moves the guide to the switch. TurnOn and TurnOff set m_isOnBake, and
 * BakeProgress, polled from Update, advances the bake only while that flag is set. When progress
 * reaches 1, the bake is latched as finished and OnBakeFinish opens the maker after one second and
 * calls StepEnd. The next button hands SelectMakerNum to the sibling Step9 before switching to it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Module4_WafflesScene
{
    public class Step8 : StepBase
    {
        /// <summary>
        /// The maker appears in three states: makerbefore is the open maker with oil, maker is the
        /// closed one shown while baking, and makefinish is the open one with the result.
        /// </summary>
        public GameObject maker;
        public GameObject makerbefore;
        public GameObject makefinish;
        public GameObject cover;
        public GameObject switchOn;
        public GameObject switchOff;
        public GameObject indicatelight;
        public GameObject finishlight;
        public GameObject progressSlider;
        public GameObject smoke1;
        public GameObject smoke2;

        /// <summary>
        /// These are children of progressSlider, looked up by name in Start; only m_sliderRight is
        /// shown again, when the bake completes.
        /// </summary>
        private GameObject m_sliderStar1;
        private GameObject m_sliderStar2;
        private GameObject m_sliderRight;

        private bool m_isBakeReady;
        private bool m_isSwitch; // 开关
        private bool m_isCover; // 遮挡物有没有移开
        /// <summary>
        /// m_isBakeFinish latches once progress hits 1 and makes TurnOn, TurnOff and BakeProgress
        /// return early from then on; m_isOnBake is the switch state that BakeProgress reads.
        /// </summary>
        private bool m_isBakeFinish;
        private bool m_isOnBake;

        /// <summary>
        /// Each flag lets its progress threshold in BakeProgress act at most once per bake.
        /// </summary>
        bool m_isBakeStep0 = false;
        bool m_isBakeStep1 = false;
        bool m_isBakeStep2 = false;
        bool m_isBakeStep3 = false;


        /// <summary>
        /// Bake length in seconds of switched-on time; time spent switched off does not count.
        /// </summary>
        float m_BakeTotalTime = 10f; // 需要花费的时间(s) 
        private float m_BakeProcess;
        private float m_BakeTimer;

        /// <summary>
        /// Timer and interval for blinking indicatelight while baking: it toggles roughly every 0.1
        /// s.
        /// </summary>
        private float m_mixPicTimer = 0;
        private float m_mixPicTotalTime = 0.1f;

        /// <summary>
        /// Selects the asset variant; it goes into every asset path built in Start and is passed on
        /// to Step9.
        /// </summary>
        public int SelectMakerNum;

        private void Start()
        {
            // Example: with SelectMakerNum 2 this loads "4Waffles_cut/7-8/2.png"; the closed,
            // cover and open sprites below follow the same pattern under "9/".
            makerbefore.GetComponent<DynamicAsset>().url = "4Waffles_cut/7-8/" + SelectMakerNum + ".png";

            maker.GetComponent<DynamicAsset>().url = "4Waffles_cut/9/" + SelectMakerNum + "_close.png";
            makerbefore.transform.Find("oil").GetComponent<DynamicAsset>().url = "4Waffles_cut/7-8/butter_" + SelectMakerNum + ".png";
            // The cover stays hidden until Cover runs, and OnBakeFinish hides it again.
            cover.SetActive(false);
            cover.GetComponent<DynamicAsset>().url = "4Waffles_cut/9/cover" + SelectMakerNum + ".png";

            makefinish.SetActive(false);
            makefinish.GetComponent<DynamicAsset>().url = "4Waffles_cut/9/" + SelectMakerNum + "_open.png";

            switchOff.SetActive(true);
            switchOn.SetActive(false);

            indicatelight.SetActive(true);
            finishlight.SetActive(false);

            makerbefore.SetActive(true);
            maker.SetActive(false);

            // The first guide hint points at the open maker; Cover removes it and shows the next
            // one at the switch.
            GuideManager.Instance.ShowGuideTouch(makerbefore.transform.position);

            // Slider setup runs only when progressSlider exists and has a Slider, so its stars and
            // check mark start hidden and the bar starts empty.
            if (progressSlider != null && progressSlider.GetComponent<Slider>())
            {
                m_sliderStar1 = progressSlider.transform.Find("Star1").gameObject;
                m_sliderStar2 = progressSlider.transform.Find("Star2").gameObject;
                m_sliderRight = progressSlider.transform.Find("Right").gameObject;

                m_sliderStar1.SetActive(false);
                m_sliderStar2.SetActive(false);
                m_sliderRight.SetActive(false);
                progressSlider.GetComponent<Slider>().normalizedValue = 0;
            }
            _nextButtonClick += nextButtonClick;
        }

        private void Update()
        {
            // Progress is polled every frame; BakeProgress does nothing until the switch is on.
            BakeProgress();
        }

        public void Cover()
        {
            // Cover acts only once; later calls return here.
            if (m_isCover)
            {
                return;
            }
            m_isCover = true;

            GuideManager.Instance.RemoveGuideTouch();

            // After a 0.1 s delay, the open maker is swapped for the closed maker and cover, and
            // the guide moves to the switch.
            Sequence s = DOTween.Sequence();
            s.AppendInterval(0.1f);
            s.AppendCallback(() =>
            {
                makerbefore.SetActive(false);
                maker.SetActive(true);
                cover.SetActive(true);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_open_close_door);
                GuideManager.Instance.ShowGuideTouch(switchOff.transform.position);
            });
        }

        public void TurnOn()
        {
            // Once the bake has finished, the switch ignores input, and repeated TurnOn calls do
            // nothing while it is already on.
            if (m_isBakeFinish)
            {
                return;
            }
            if (m_isSwitch)
            {
                return;
            }
            // The progress bar is revealed on the first switch-on if it was inactive.
            if (progressSlider && !progressSlider.activeSelf)
            {
                progressSlider.SetActive(true);
            }
            GuideManager.Instance.RemoveGuideTouch();

            m_isSwitch = true;
            switchOn.SetActive(true);
            switchOff.SetActive(false);

            // Setting m_isOnBake starts BakeProgress accumulating time on the next Update.
            m_isOnBake = true;
            AudioManager.Instance.PlayMusic(SoundConfig.Sound_freezer_running);
            if (smoke1)
            {
                smoke1.GetComponent<ParticleSystem>().Play();
            }

        }

        public void TurnOff()
        {
            if (m_isBakeFinish)
            {
                return;
            }
            if (!m_isSwitch)
            {
                return;
            }

            GuideManager.Instance.RemoveGuideTouch();

            // Switching off only clears m_isOnBake; m_BakeTimer is kept, so progress pauses and
            // resumes from the same point.
            m_isSwitch = false;
            switchOff.SetActive(true);
            switchOn.SetActive(false);
            indicatelight.SetActive(true);

            m_isOnBake = false;
            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_freezer_running);
            if (smoke1)
            {
                smoke1.GetComponent<ParticleSystem>().Stop();
            }
        }

        /// <summary>
        /// 蛋糕烤进度
        /// </summary>
        private void BakeProgress()
        {
            if (m_isBakeFinish)
            {
                return;
            }
            if (m_isOnBake)
            {
                // Progress is elapsed on-time over total, clamped to 1; after 4 s of baking it is
                // 4 / 10 = 0.4.
                m_BakeProcess = m_BakeTimer / m_BakeTotalTime >= 1 ? 1 : m_BakeTimer / m_BakeTotalTime;

                if (progressSlider != null && progressSlider.GetComponent<Slider>())
                {
                    progressSlider.GetComponent<Slider>().normalizedValue = m_BakeProcess;
                }

                // At full progress the sound and smoke stop, the bar is hidden, and the lights
                // switch to the finished one.
                if (m_BakeProcess >= 1.0f)
                {
                    m_sliderRight.SetActive(true);
                    if (smoke1)
                    {
                        smoke1.GetComponent<ParticleSystem>().Stop();
                    }
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_freezer_running);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_yummy);
                    progressSlider.SetActive(false);
                    // TurnOff must run before m_isBakeFinish is set, since its own guard would
                    // otherwise return early and leave the switch on.
                    TurnOff();
                    // TurnOff re-enables indicatelight, so it is turned off again right after.
                    indicatelight.SetActive(false);
                    finishlight.SetActive(true);

                    m_isBakeFinish = true;
                    OnBakeFinish();
                }
                else
                {
                    // The 0.75 and 0.25 thresholds only set their flags; only the 0.5 threshold
                    // plays audio.
                    if (m_BakeProcess >= 0.75f)
                    {
                        if (!m_isBakeStep3)
                        {
                            m_isBakeStep3 = true;
                        }
                    }
                    if (m_BakeProcess >= 0.5f)
                    {
                        if (!m_isBakeStep2)
                        {
                            // At half progress, 5 s of on-time, this voice line plays once.
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_your_waffle_will_ready);

                            m_isBakeStep2 = true;
                        }
                    }
                    if (m_BakeProcess >= 0.25f)
                    {
                        if (!m_isBakeStep1)
                        {
                            m_isBakeStep1 = true;
                        }
                    }
                    // Progress is never negative here, so this fires on the first baking frame and
                    // also starts the smoke and running sound.
                    if (m_BakeProcess >= 0)
                    {
                        if (!m_isBakeStep0)
                        {

                            if (smoke1)
                            {
                                smoke1.GetComponent<ParticleSystem>().Play();
                            }
                            AudioManager.Instance.PlayMusic(SoundConfig.Sound_freezer_running);
                            m_isBakeStep0 = true;

                        }
                    }
                    // Blink timer: once 0.1 s has built up, indicatelight flips between active and
                    // inactive and the timer restarts.
                    if (m_mixPicTimer >= m_mixPicTotalTime)
                    {
                        m_mixPicTimer = 0;
                        if (indicatelight)
                        {
                            if (!indicatelight.activeSelf)
                            {
                                indicatelight.SetActive(true);
                            }
                            else
                            {
                                indicatelight.SetActive(false);
                            }
                        }
                    }
                    // Both timers advance after the progress check, so the value shown each frame
                    // is one frame behind.
                    m_mixPicTimer += Time.deltaTime;
                    m_BakeTimer += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// 蛋糕烤完弹出
        /// </summary>
        void OnBakeFinish()
        {
            // One second after finishing, the closed maker and cover are replaced by the open
            // finished maker, the second smoke plays, and the step ends.
            Sequence s = DOTween.Sequence();
            s.AppendInterval(1f);
            s.AppendCallback(() =>
            {
                maker.SetActive(false);
                cover.SetActive(false);
                makefinish.SetActive(true);

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_open_close_door);
                if (smoke2)
                {
                    smoke2.GetComponent<ParticleSystem>().Play();
                }
                StepEnd();
            });
        }

        void nextButtonClick()
        {
            // The sibling named "Step9" receives the maker choice before goStep(9), so its Start
            // builds matching asset paths.
            var Step = this.transform.parent.Find("Step9");
            Step.GetComponent<Step9>().SelectMakerNum = SelectMakerNum;
            goStep(9);
        }
    }
}
