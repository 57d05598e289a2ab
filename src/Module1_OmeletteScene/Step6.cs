/*
 * Runs the batter-pouring and first cooking stage of the omelette scene. A click on the bowl tips
 * it over the pot, moves batter into the pot's Container and removes the bowl, and then a timed
 * bake fills a slider and swaps the pot's omelette sprite at each quarter mark. OnBowlClick builds
 * one DOTween sequence, and its last callback sets m_isOnBake. Update calls BakeProgress every
 * frame, but BakeProgress does nothing until that flag is set. At full progress it turns off the
 * gas, shows the final sprite and calls StepEnd, which jumps to step 7.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Module1_OmeletteScene
{
    public class Step6 : StepBase
    {
        public GameObject pot;
        public GameObject bowl;
        public GameObject progressSlider;
        public GameObject gas;

        /// <summary>
        /// Set on the first bowl click and never cleared, so later clicks return at once and the
        /// pour sequence runs only once.
        /// </summary>
        bool m_isOnBowlPour = false;
        bool m_isPourBatterFinish = false;
        bool m_isBakeFinish = false;
        bool m_isOnBake = false;
        bool m_isBakeStep0 = false;
        bool m_isBakeStep1 = false;
        bool m_isBakeStep2 = false;
        bool m_isBakeStep3 = false;
        /// <summary>
        /// Fraction of the bake done, clamped to 0..1 and copied into the slider every baking
        /// frame.
        /// </summary>
        float m_BakeProcess = 0f;
        /// <summary>
        /// Seconds spent baking; it grows only while m_isOnBake is set and the bake is not
        /// finished.
        /// </summary>
        float m_BakeTimer = 0f;
        
        float m_BakeTotalTime = 7f;//一条线用的时间，

        /// <summary>
        /// Star markers under the slider, found by child name in Start and shown as progress passes
        /// 0.25, 0.5 and 0.75.
        /// </summary>
        GameObject m_sliderStar1 = null;
        GameObject m_sliderStar2 = null;
        GameObject m_sliderStar3 = null;

        void Start()
        {
			if (bowl)
			{
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_tool_slide_in_and_out);
                // The callback is stored before Movein is called; it places the tap guide at the
                // bowl's position as it is when the callback runs.
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideTouch(bowl.transform.position);
                };
				Movein(bowl, 0.8f, 10f);
			}
            

            // The slider must have children named Star1, Star2 and Star3: Transform.Find returns
            // null for a missing child, and reading gameObject from that null throws.
            if (progressSlider != null && progressSlider.GetComponent<Slider>())
            {
                m_sliderStar1 = progressSlider.transform.Find("Star1").gameObject;
                m_sliderStar2 = progressSlider.transform.Find("Star2").gameObject;
                m_sliderStar3 = progressSlider.transform.Find("Star3").gameObject;
                m_sliderStar1.SetActive(false);
                m_sliderStar2.SetActive(false);
                m_sliderStar3.SetActive(false);

                // Starts the bar empty so it shows zero before baking begins.
                progressSlider.GetComponent<Slider>().normalizedValue = 0;
            }            
        }

        void Update()
        {
            BakeProgress();
        }
        public void OnBowlClick()
        {
            if(m_isOnBowlPour)
                return;
            string url = "1omellette_cut/make2/omelet1.png";
            float fillSpeed = 1.5f;

            Sequence s = DOTween.Sequence();
            m_isOnBowlPour = true;

            //隐藏小手
            GuideManager.Instance.RemoveGuideTouch();

            Vector2 pos = new Vector2();

            // Timeline: the bowl tilts 60 degrees over 3 s and batter starts flowing 0.5 s into
            // the tilt. The pouring sound stops when the tilt ends, then the bowl takes 0.5 s to
            // go back upright, pauses 0.5 s and slides 10 units right in 0.8 s, about 4.8 s in
            // all.
            s.Append(bowl.transform.DOLocalRotate(new Vector3(0, 0, 60), 3));
            s.InsertCallback(0.5f, () =>
            {

                AudioManager.Instance.PlayMusic(SoundConfig.Sound_pouring_sauce);

                bowl.GetComponent<Container>().PourFood(true, 2.5f);
                pot.GetComponent<Container>().AddFood(url, null, true, false, 3, pos);
            });
            s.AppendCallback(() =>
                                        {
                                            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pouring_sauce);
                                        });
            s.Append(bowl.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f));
            s.AppendInterval(0.5f);
            // The target x is read when the sequence is built, so the slide ends 10 units right of
            // where the bowl was at the click.
            s.Append(bowl.transform.DOMoveX(bowl.transform.position.x + 10, 0.8f).SetEase(Ease.InOutBack));
            // Baking starts only after the bowl is destroyed; setting m_isOnBake here is what lets
            // BakeProgress begin counting.
            s.AppendCallback(() =>
            {
                bowl.SetActive(false);
                Destroy(bowl);

                m_isPourBatterFinish = true;

                if (progressSlider)
                {
                    progressSlider.SetActive(true);
                }

                m_isOnBake = true;
                if (gas)
                {
                    // Loops forever (-1) as a yoyo toward alpha 1; BakeProgress kills this tween
                    // when the bake ends.
                    gas.GetComponent<SpriteRenderer>().DOFade(1f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                }
            });
        }
        void BakeProgress()
        {
            if (m_isBakeFinish)
                return;

            if (m_isOnBake)
            {
                // Progress is computed before the timer advances. With 7 s in total, 1.75 s gives
                // 0.25, 3.5 s gives 0.5, 5.25 s gives 0.75 and 7 s gives 1.
                m_BakeProcess = m_BakeTimer / m_BakeTotalTime >= 1 ? 1 : m_BakeTimer / m_BakeTotalTime;

                if (progressSlider != null && progressSlider.GetComponent<Slider>())
                {
                    progressSlider.GetComponent<Slider>().normalizedValue = m_BakeProcess;
                }

                // The finish check comes first, so the frame that reaches 1 ends the step.
                // m_isBakeFinish then makes every later call return early, so StepEnd runs once.
                if (m_BakeProcess >= 1)
                {
                    m_isBakeFinish = true;
                    if (gas)
                    {
                        // DOKill(false) stops the looping fade without jumping it to its end
                        // value, and then the gas object is hidden.
                        gas.GetComponent<SpriteRenderer>().DOKill(false);
                        gas.SetActive(false);
                    }

                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_frying_food);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding);
                    //锅中
                    string url = "1omellette_cut/make2/omelet5.png";
                    Vector2 pos = new Vector2();
                    // Each stage empties the pot's Container before adding the next sprite, so the
                    // pot shows one omelette state at a time.
                    pot.GetComponent<Container>().PourFood();
                    pot.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, pos);

                    if (progressSlider)
                    {
                        progressSlider.SetActive(false);
                    }

                    StepEnd();
                    return;
                }

                // Each stage has its own flag so it fires once; within a frame the thresholds are
                // tested from highest to lowest.
                if (m_BakeProcess >= 0.75f && !m_isBakeStep3)
                {
                    if (m_sliderStar3 != null)
                    {
                        m_sliderStar3.SetActive(true);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                    }

                    string url = "1omellette_cut/make2/omelet4.png";
                    Vector2 pos = new Vector2();
                    pot.GetComponent<Container>().PourFood();
                    pot.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, pos);

                    m_isBakeStep3 = true;
                }

                if (m_BakeProcess >= 0.5f && !m_isBakeStep2)
                {
                    if (m_sliderStar2 != null)
                    {
                        m_sliderStar2.SetActive(true);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                    }

                    string url = "1omellette_cut/make2/omelet3.png";
                    Vector2 pos = new Vector2();
                    pot.GetComponent<Container>().PourFood();
                    pot.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, pos);

                    m_isBakeStep2 = true;
                }

                if (m_BakeProcess >= 0.25f && !m_isBakeStep1)
                {
                    if (m_sliderStar1 != null)
                    {
                        m_sliderStar1.SetActive(true);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                    }
                    //锅中
                    string url = "1omellette_cut/make2/omelet2.png";
                    Vector2 pos = new Vector2();
                    pot.GetComponent<Container>().PourFood();
                    pot.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, pos);

                    m_isBakeStep1 = true;
                }

                // This is true on the first baking frame (progress 0), so the frying loop starts
                // as soon as baking begins.
                if (m_BakeProcess >= 0 && !m_isBakeStep0)
                {
                    AudioManager.Instance.PlayMusic(SoundConfig.Sound_frying_food);

                    m_isBakeStep0 = true;
                }

                // Frame time is added after all checks, so the progress a frame shows lags the
                // timer by one frame.
                m_BakeTimer += Time.deltaTime;
            }
        }



        #region StepBase

        //步骤结束接口
        protected override void StepEnd()
        {
            // Moves straight to step 7 without waiting for the next button.
            goStep(7);
        }


        #endregion
    }
}
