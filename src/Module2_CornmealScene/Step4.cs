/*
 * Runs the cooking step without player input. Start shows the slider, fire, gas and bubbles and
 * sets m_isOnBake, and Update advances a 10 second timer through BakeProgress. As progress passes
 * a quarter, a half and three quarters, a star lights and the pot's food image is replaced by the
 * next cornmeal image. At the halfway mark the boiling sound gives way to frying. At full progress
 * the effects are switched off and StepEnd runs, while a next-button handler registered in Start
 * moves to step 5.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Module2_CornmealScene
{
    public class Step4 : StepBase
    {
        // ==========外部节点==========
        // 火炉
        public GameObject pot;

        // slider 进度条
        public GameObject progressSlider;
        public GameObject gas;
        public GameObject fire;

        // 是否第2个 bowl hover
        private bool m_isOnBowlPour;

        // 是否倒面糊完毕
        private bool m_isPourBatterFinish;

        // 是否烘烤完毕
        private bool m_isBakeFinish;

        // 是否烘烤
        private bool m_isOnBake;

        // 倒计时Step
        private bool m_isBakeStep0;
        /// <summary>
        /// Stage flags make each threshold action run once: Step0 at 0, Step1 at 1/4, Step2 at 1/2,
        /// Step3 at 3/4.
        /// </summary>
        private bool m_isBakeStep1;
        private bool m_isBakeStep2;
        private bool m_isBakeStep3;

        // 烘烤 进度
        private float m_BakeProcess;

        // 烘烤 时间
        private float m_BakeTimer;

        // Slider星星
        private GameObject m_sliderStar1;
        private GameObject m_sliderStar2;
        private GameObject m_sliderStar3;

        /// <summary>
        /// Cooking length in seconds, so the star thresholds fall at 2.5, 5 and 7.5 seconds.
        /// </summary>
        private float m_BakeTotalTime = 10;

        private void Start()
        {
            // All three stars are found by child name and must exist when the slider has a Slider
            // component.
            if (progressSlider != null && progressSlider.GetComponent<Slider>())
            {
                m_sliderStar1 = progressSlider.transform.Find("Star1").gameObject;
                m_sliderStar2 = progressSlider.transform.Find("Star2").gameObject;
                m_sliderStar3 = progressSlider.transform.Find("Star3").gameObject;

                m_sliderStar1.SetActive(false);
                m_sliderStar2.SetActive(false);
                m_sliderStar3.SetActive(false);

                progressSlider.GetComponent<Slider>().normalizedValue = 0;
                progressSlider.SetActive(true);
            }

            // Cooking starts at once, so BakeProgress counts from the first frame.
            m_isOnBake = true;

            if (gas)
            {
                gas.SetActive(true);
                // The gas sprite fades to full and back each second with endless Yoyo loops, until
                // DOKill stops it when cooking ends.
                gas.GetComponent<SpriteRenderer>().DOFade(1f, 1).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }

            if (fire)
            {
                fire.SetActive(true);
            }

            if (pot.transform.Find("bubble"))
            {
                pot.transform.Find("bubble").gameObject.SetActive(true);
            }

            // Registers a handler that moves to step 5 when the next button is clicked.
            _nextButtonClick += nextButtonClick;
        }

        private void Update()
        {
            BakeProgress();
        }

        /// <summary>
        /// 计数倒烘烤进度
        /// </summary>
        private void BakeProgress()
        {
            if (m_isBakeFinish)
            {
                return;
            }

            if (m_isOnBake)
            {
                // Progress is elapsed time over 10 seconds, capped at 1; for example 6 seconds
                // gives 0.6, past the 1/4 and 1/2 marks.
                m_BakeProcess = m_BakeTimer / m_BakeTotalTime >= 1 ? 1 : m_BakeTimer / m_BakeTotalTime;

                if (progressSlider != null && progressSlider.GetComponent<Slider>())
                {
                    progressSlider.GetComponent<Slider>().normalizedValue = m_BakeProcess;
                }

                // Setting m_isBakeFinish makes the early return skip every later frame; the gas
                // tween is killed before the object is hidden.
                if (m_BakeProcess >= 1)
                {
                    m_isBakeFinish = true;
                    m_isOnBake = false;
                    if (gas)
                    {
                        gas.GetComponent<SpriteRenderer>().DOKill();
                        gas.SetActive(false);
                    }

                    if (fire)
                    {
                        fire.SetActive(false);
                    }

                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_frying_food);
                    if (progressSlider)
                    {
                        progressSlider.SetActive(false);
                    }

                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_kids_laughing_3);
                    StepEnd();
                    return;
                }
                else
                {
                    // Stages are checked from latest to earliest, each guarded by its own flag;
                    // each one empties the pot with PourFood and adds its stage image.
                    if (m_BakeProcess >= (float)3 / 4 && !m_isBakeStep3)
                    {
                        if (m_sliderStar3 != null)
                        {
                            m_sliderStar3.SetActive(true);
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                        }

                        string filePath = @"2corn_flakes_cut/cornmeal6.png";
                        Vector2 pos = new Vector2();
                        pot.GetComponent<Container>().PourFood();
                        pot.GetComponent<Container>().AddFood(filePath, null, true, false, 0.1f, pos);
                        m_isBakeStep3 = true;
                    }

                    if (m_BakeProcess >= 0.5f && !m_isBakeStep2)
                    {
                        if (m_sliderStar2 != null)
                        {
                            m_sliderStar2.SetActive(true);
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                        }

                        string filePath = @"2corn_flakes_cut/cornmeal5.png";
                        Vector2 pos = new Vector2();
                        pot.GetComponent<Container>().PourFood();
                        pot.GetComponent<Container>().AddFood(filePath, null, true, false, 0.1f, pos);

                        // At the halfway mark the bubbles are hidden and the boiling sound
                        // switches to frying, which stops when cooking ends.
                        if (pot.transform.Find("bubble"))
                        {
                            pot.transform.Find("bubble").gameObject.SetActive(false);
                        }

                        AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_water_boiling);
                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_frying_food);
                        m_isBakeStep2 = true;
                    }

                    if (m_BakeProcess >= (float)1 / 4 && !m_isBakeStep1)
                    {
                        if (m_sliderStar1 != null)
                        {
                            m_sliderStar1.SetActive(true);
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                        }

                        string filePath = @"2corn_flakes_cut/cornmeal4.png";
                        Vector2 pos = new Vector2();
                        pot.GetComponent<Container>().PourFood();
                        pot.GetComponent<Container>().AddFood(filePath, null, true, false, 0.1f, pos);
                        m_isBakeStep1 = true;
                    }

                    // Stage 0 only starts the boiling sound, on the first frame of cooking.
                    if (m_BakeProcess >= 0 && !m_isBakeStep0)
                    {
                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_water_boiling);
                        
                        m_isBakeStep0 = true;
                    }

                    // The timer advances after the checks, so each frame judges progress by the
                    // time before its own delta is added.
                    m_BakeTimer += Time.deltaTime;
                }
            }
        }

        private void nextButtonClick()
        {
            goStep(5);
        }
    }
}
