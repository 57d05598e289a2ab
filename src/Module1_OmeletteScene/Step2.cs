/*
 * Runs the egg-whisking stage: the player drags the agitator onto the bowl, and while it stays
 * over the bowl a timer fills a progress slider. At quarter marks the bowl's food image is swapped
 * and three stars light up. Hover events from the bowl's PourLogic start or resume mixing through
 * Blender1Mix, while hover-out from the agitator's MixLogic or the end of a drag pauses it. Update
 * advances the shared timer only while m_isOnBlender1Mix is set, and elapsed time is never reset,
 * so pausing keeps progress. Once a hover call sees full progress, StepEnd slides the agitator
 * away, destroys it and opens step 3.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Module1_OmeletteScene
{
    public class Step2 : StepBase
    {
        public GameObject bowl;
        public GameObject agitator;

        /// <summary>
        /// Slider whose children Star1, Star2 and Star3 are looked up in Start; its normalized
        /// value shows m_Blender1Process from 0 to 1.
        /// </summary>
        public GameObject progressSlider1;

        public GameObject m_shadow;
        GameObject m_slider1Star1, m_slider1Star2, m_slider1Star3;
        /// <summary>
        /// Food image most recently added to the bowl by Blender1Mix, which Blender1Progress
        /// mirrors while mixing; it stays null until the first stage image is added.
        /// </summary>
        GameObject m_mixFood;
        /// <summary>
        /// CreamBit child of the agitator, replayed each time the mix image flips.
        /// </summary>
        GameObject m_particle;

        /// <summary>
        /// Set once mixing completes; Blender1Progress and Blender1Mix both return early after
        /// that.
        /// </summary>
        bool m_isBlender1Finish;

        /// <summary>
        /// True while the agitator is mixing over the bowl; the timer in Blender1Progress grows
        /// only while this is set.
        /// </summary>
        bool m_isOnBlender1Mix;
        /// <summary>
        /// False until the first bowl hover, which only reveals the slider; mixing begins on the
        /// following hover call.
        /// </summary>
        bool m_isBlender1Trigger;

        /// <summary>
        /// One-shot flags for the four stage images at progress 0, 0.25, 0.5 and 0.75, so each
        /// image and star is added only once.
        /// </summary>
        bool m_isBlender1Step0;
        bool m_isBlender1Step1;
        bool m_isBlender1Step2;
        bool m_isBlender1Step3;

        /// <summary>
        /// Seconds of mixing needed to reach full progress; for example 4 s of mixing gives 4 / 16
        /// = 0.25, the first star.
        /// </summary>
        float m_Blender1TotalTime = 16;
        float m_Blender1Process;
        float m_Blender1Timer;

        /// <summary>
        /// Interval in seconds between flips of the mix image and cream particle bursts.
        /// </summary>
        float m_mixPicTotalTime = 0.2f;
        float m_mixPicTimer;

        bool m_isShowShadow = true;

        /// <summary>
        /// Idle agitator image, put back on drag end, hover-out and StepEnd;
        /// m_Blender1BowlSpriteStr is shown instead while the agitator mixes in the bowl.
        /// </summary>
        string m_Blender1SpriteStr = "1omellette_cut/make1/agitator1.png";
        string m_Blender1BowlSpriteStr = "1omellette_cut/make1/agitator2.png";

        /// <summary>
        /// Hooks the agitator's drag and hover-out events and the bowl's hover event to this step,
        /// hides the stars, zeroes the slider and slides the tools in. The guide callback is
        /// assigned before the StepBase Movein calls.
        /// </summary>
        void Start()
        {
            if (agitator && agitator.GetComponent<MySpriteDrag>())
            {
                agitator.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                agitator.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                agitator.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                agitator.GetComponent<MixLogic>().OnHoverOutEvent += OnBowlHoverOut;

                m_particle = agitator.transform.Find("CreamBit").gameObject;
            }

            if (progressSlider1 != null && progressSlider1.GetComponent<Slider>())
            {
                m_slider1Star1 = progressSlider1.transform.Find("Star1").gameObject;
                m_slider1Star2 = progressSlider1.transform.Find("Star2").gameObject;
                m_slider1Star3 = progressSlider1.transform.Find("Star3").gameObject;
                m_slider1Star1.SetActive(false);
                m_slider1Star2.SetActive(false);
                m_slider1Star3.SetActive(false);
                progressSlider1.GetComponent<Slider>().normalizedValue = 0;
            }

            bowl.GetComponent<PourLogic>().OnHoverEvent += OnBowlHover;

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out, 1f, 0);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_Then_whip_eggs, 1f, 0);

            _moveinEndAction = () =>
            {
                GuideManager.Instance.ShowGuideMove(agitator.transform.position, bowl.transform.position, true);
            };
            Movein(agitator, 0.8f, 10);
            Movein(m_shadow, 0.8f, 10);
            bowl.SetActive(true);
        }

        void Update()
        {
            Blender1Progress();
        }

        /// <summary>
        /// Releasing the agitator stops mixing and its loop sound and puts back the idle image; the
        /// timer is kept, so progress resumes on the next mixing hover.
        /// </summary>
        protected override void OnEndDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnEndDragActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Agitator":
                    m_isOnBlender1Mix = false;
                    if (!string.IsNullOrEmpty(m_Blender1SpriteStr))
                    {
                        agitator.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
                    }
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Calls ShadowFade with true when the agitator is picked up; OnTweenBackActionFood calls
        /// it with false when the tool tweens back.
        /// </summary>
        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnBeginDragActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Agitator":
                    if (m_isShowShadow)
                    {
                        ShadowFade(m_shadow, true);
                    }
                    break;
                default:
                    break;
            }
        }
        protected override void OnTweenBackActionFood(MySpriteDrag spriteDrag)
        {
            base.OnTweenBackActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name)
            {
                case "Agitator":
                    ShadowFade(m_shadow, false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called every frame by Update. Progress is elapsed mixing time over m_Blender1TotalTime,
        /// clamped to 1, so at 8 s the slider reads 0.5 and from 16 s on it stays at 1. This only
        /// reports progress; stage images and completion are applied in Blender1Mix.
        /// </summary>
        void Blender1Progress()
        {
            if (m_isBlender1Finish)
                return;
            if (m_isOnBlender1Mix)
            {
                m_Blender1Process = (m_Blender1Timer / m_Blender1TotalTime) >= 1 ? 1 : (m_Blender1Timer / m_Blender1TotalTime);
                if (progressSlider1 != null && progressSlider1.GetComponent<Slider>())
                {
                    progressSlider1.GetComponent<Slider>().normalizedValue = m_Blender1Process;
                }

                // Every 0.2 s the current mix image's x scale is negated, mirroring it back and
                // forth, and the cream particles replay; the timer is reset to 0 rather than
                // reduced, so leftover time is dropped.
                if (m_mixPicTimer >= m_mixPicTotalTime)
                {
                    m_mixPicTimer = 0;
                    if (m_mixFood != null)
                    {
                        m_mixFood.transform.localScale = new Vector3(-m_mixFood.transform.localScale.x, m_mixFood.transform.localScale.y, m_mixFood.transform.localScale.z);
                    }
                    m_particle.GetComponent<Particle2DSystem>().Play();
                }
                m_mixPicTimer += Time.deltaTime;

                // The timer grows after progress was computed, so the slider lags one frame behind
                // it.
                m_Blender1Timer += Time.deltaTime;
            }
        }

        /// <summary>
        /// Pause for when the agitator leaves the bowl, with the same effects as ending the drag;
        /// the timer is kept.
        /// </summary>
        void Blender1HoverOut()
        {
            if (!string.IsNullOrEmpty(m_Blender1SpriteStr))
            {
                agitator.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
            }
            m_isOnBlender1Mix = false;

            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
        }
        /// <summary>
        /// Only the object named Agitator drives mixing.
        /// </summary>
        void OnBowlHover(GameObject go)
        {
            switch (go.name)
            {
                case "Agitator":
                    Blender1Mix();
                    break;
                default:
                    break;
            }
        }
        void OnBowlHoverOut(GameObject go)
        {
            switch (go.name)
            {
                case "Agitator":
                    Blender1HoverOut();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Runs on each bowl hover by the agitator. The first call only shows the slider at value
        /// 0. Later calls switch the agitator to its in-bowl image, start the looping mix sound and
        /// resume timing. They also apply any stage whose threshold m_Blender1Process has reached
        /// since the previous call, so images and stars appear on a hover call, not at the moment
        /// the slider crosses a mark.
        /// </summary>
        void Blender1Mix()
        {
            if (m_isBlender1Finish)
            {
                return;
            }
            Sequence seq = DOTween.Sequence();
            if (!m_isBlender1Trigger)
            {
                m_isBlender1Trigger = true;
                if (progressSlider1 != null && progressSlider1.GetComponent<Slider>())
                {
                    progressSlider1.GetComponent<Slider>().value = 0;
                    progressSlider1.SetActive(true);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(m_Blender1BowlSpriteStr))
                {
                    agitator.GetComponent<DynamicAsset>().url = m_Blender1BowlSpriteStr;
                }
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_liquid_mix, 1.0f, true);

                // Completion is tested before the stages: at full progress the mix sound stops,
                // the ding and praise play, the last mix image is reset to unmirrored scale and
                // centred, and StepEnd runs; m_isBlender1Finish then stops Blender1Progress.
                if (m_Blender1Process >= 1)
                {
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding, 1); 
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_well_done, 1);

                    m_isBlender1Finish = true;
                    m_mixFood.transform.localScale = Vector3.one;
                    m_mixFood.transform.localPosition = Vector3.zero;
                    StepEnd();
                    return;
                }
                // Thresholds are tested from highest to lowest, each behind its own flag; every
                // stage pours into the bowl's Container, adds the next stir image as m_mixFood
                // and, from 0.25 up, lights a star with a chime.
                if (m_Blender1Process >= 0.75f)
                {
                    if (!m_isBlender1Step3)
                    {
                        if (m_slider1Star3 != null)
                        {
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect, 1); 
                            m_slider1Star3.SetActive(true);
                        }

                        string url = "1omellette_cut/make1/stir4.png";
                        Vector2 texturePos = new Vector2(0.05f, 0);
                        bowl.GetComponent<Container>().PourFood(true, 0.5f);
                        m_mixFood = bowl.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, texturePos, Vector3.one);
                        m_isBlender1Step3 = true;
                    }
                }
                if (m_Blender1Process >= 0.5f)
                {
                    if (!m_isBlender1Step2)
                    {
                        if (m_slider1Star2 != null)
                        {
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect, 1); 
                            m_slider1Star2.SetActive(true);
                        }

                        string url = "1omellette_cut/make1/stir3.png";
                        Vector2 texturePos = new Vector2(0.05f, 0);
                        bowl.GetComponent<Container>().PourFood(true, 0.5f);
                        m_mixFood = bowl.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, texturePos, Vector3.one);
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_your_egg_will_ready, 1);
                        m_isBlender1Step2 = true;
                    }
                }
                if (m_Blender1Process >= 0.25f)
                {
                    if (!m_isBlender1Step1)
                    {
                        if (m_slider1Star1 != null)
                        {
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect, 1); 
                            m_slider1Star1.SetActive(true);
                        }

                        string url = "1omellette_cut/make1/stir2.png";
                        Vector2 texturePos = new Vector2(0.05f, 0);
                        bowl.GetComponent<Container>().PourFood(true, 0.5f);
                        m_mixFood = bowl.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, texturePos, Vector3.one);
                        m_isBlender1Step1 = true;
                    }
                }
                // Always true, so the first mixing hover adds the first stir image, giving
                // Blender1Progress an image to flip.
                if (m_Blender1Process >= 0)
                {
                    if (!m_isBlender1Step0)
                    {
                        string url = "1omellette_cut/make1/stir1.png";
                        Vector2 texturePos = new Vector2(0.05f, 0);
                        bowl.GetComponent<Container>().PourFood(true, 0.5f);
                        m_mixFood = bowl.GetComponent<Container>().AddFood(url, null, true, false, 0.1f, texturePos);
                        m_isBlender1Step0 = true;
                    }
                }

                // Mixing resumes only after any new stage image has been placed.
                m_isOnBlender1Mix = true;
            }

        }
        /// <summary>
        /// Restores the idle agitator image, hides the slider and disables dragging, then slides
        /// the agitator to x = 10 over 0.8 s; when the tween completes it destroys the agitator and
        /// opens step 3.
        /// </summary>
        protected override void StepEnd()
        {
            if (!string.IsNullOrEmpty(m_Blender1SpriteStr))
            {
                agitator.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
            }
            if (progressSlider1)
            {
                progressSlider1.SetActive(false);
            }

            if (agitator != null)
            {
                agitator.GetComponent<MySpriteDrag>().enabled = false;
                agitator.transform.DOMoveX(10, 0.8f).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    GameObject.Destroy(agitator);
                    goStep(3);
                });
            }
        }
    }
}
