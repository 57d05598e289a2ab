/*
 * Runs the stirring step. The agitator slides in, and stirring it over the pot fills a slider over
 * 16 seconds of active mixing while the pot's food image advances through three stages. The pot's
 * PourLogic hover calls Blender1Mix. The agitator's MixLogic hover-out calls Blender1HoverOut.
 * These two, together with the drag-end handler, switch the shared m_isOnBlender1Mix flag on and
 * off. Update calls Blender1Progress each frame, and it advances the timer only while that flag is
 * set. The step ends from inside Blender1Mix once progress has reached 1, and StepEnd slides the
 * agitator away before moving to step 4.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Module2_CornmealScene {
    public class Step3 : StepBase {
        // ==========外部节点==========
        // 火炉
        public GameObject pot;

        // 搅拌器
        public GameObject agitator;

        // slider 进度条
        public GameObject progressSlider1;

        // 第一次搅拌是否结束
        private bool m_isBlender1Finish;

        // 第一次进行搅拌
        private bool m_isOnBlender1Mix;

        // 是否第一次进度条打开
        private bool m_isBlender1Trigger;

        // 第一次搅拌Step
        private bool m_isBlender1Step0;
        /// <summary>
        /// Stage flags make each image change run once: Step0 at progress 0, Step1 at 0.33, Step2
        /// at 0.66.
        /// </summary>
        private bool m_isBlender1Step1;
        private bool m_isBlender1Step2;
        private bool m_isBlender1Step3;

        // 是否显示shadow
        private bool m_isShowShadow = true;

        // 第一次搅拌进度
        private float m_Blender1Process;

        // 第一次搅拌时间
        private float m_Blender1Timer;

        // 第一次搅拌总时间
        private float m_Blender1TotalTime = 16;

        // 混合图片的显示时间
        private float m_mixPicTimer;
        /// <summary>
        /// Seconds between mirror flips of the food image while stirring, about five flips per
        /// second.
        /// </summary>
        private float m_mixPicTotalTime = 0.2f;

        // 图片资源地址
        private string m_Blender1SpriteStr = "2corn_flakes_cut/spatula.png";
        /// <summary>
        /// Agitator image shown while it stirs in the pot; m_Blender1SpriteStr is restored whenever
        /// stirring stops.
        /// </summary>
        private string m_Blender1BowlSpriteStr = "2corn_flakes_cut/spatula_1.png";

        // ==========内部引用=========
        // shadow
        private GameObject m_shadow;

        // Slider星星
        private GameObject m_slider1Star1;
        private GameObject m_slider1Star2;
        private GameObject m_slider1Star3;

        // 食物 图片
        private GameObject m_mixFood;

        // 粒子 爆炸
        private GameObject m_particle;

        void Start() {
            if (agitator && agitator.GetComponent<MySpriteDrag>()) {
                agitator.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                agitator.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                agitator.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                agitator.GetComponent<MixLogic>().OnHoverOutEvent += OnBowlHoverOut;

                // CreamBit and shadow are looked up by child name; if either is missing, Find
                // returns null and reading gameObject throws.
                m_particle = agitator.transform.Find("CreamBit").gameObject;
                m_shadow = agitator.transform.Find("shadow").gameObject;
            }

            if (progressSlider1 != null && progressSlider1.GetComponent<Slider>()) {
                // Only two stars are looked up for this slider; it is set to zero here and
                // activated by the first pot hover.
                m_slider1Star1 = progressSlider1.transform.Find("Star1").gameObject;
                m_slider1Star2 = progressSlider1.transform.Find("Star2").gameObject;

                m_slider1Star1.SetActive(false);
                m_slider1Star2.SetActive(false);

                progressSlider1.GetComponent<Slider>().normalizedValue = 0;
            }

            pot.GetComponent<PourLogic>().OnHoverEvent += OnPotHover;

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
            // Stored before the agitator's Movein is called; the guide points from the agitator to
            // the pot.
            _moveinEndAction = () =>
            {
                GuideManager.Instance.ShowGuideMove(agitator.transform.position, pot.transform.position, true);
            };
            Movein(agitator, 0.8f, 10);
        }

        private void Update() {
            Blender1Progress();
        }

        #region Sprite drag
        /// <summary>
        /// 拖拽结束
        /// </summary>
        /// <param name="spriteDrag"></param>
        protected override void OnEndDragActionFood(MySpriteDrag spriteDrag) {
            // Releasing the agitator stops stirring, restores its normal image and stops the
            // mixing sound, so the timer stops advancing until stirring resumes.
            base.OnEndDragActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name) {
                case "Agitator":
                    // 混合
                    m_isOnBlender1Mix = false;

                    // 把图片变回来
                    if (!string.IsNullOrEmpty(m_Blender1SpriteStr)) {
                        agitator.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
                    }

                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);

                    break;
            }
        }

        /// <summary>
        /// 开始拖拽
        /// </summary>
        /// <param name="spriteDrag"></param>
        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag) {
            base.OnBeginDragActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name) {
                case "Agitator":
                    // 淡入 shadow
                    if (m_isShowShadow) {
                        // m_isShowShadow starts true and nothing in this class clears it, so every
                        // drag of the agitator fades the shadow in.
                        ShadowFade(m_shadow, true);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 回弹OnTweenBack
        /// </summary>
        /// <param name="spriteDrag"></param>
        protected override void OnTweenBackActionFood(MySpriteDrag spriteDrag) {
            base.OnTweenBackActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name) {
                case "Agitator":
                    // 淡出 shadow
                    ShadowFade(m_shadow, false);
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// 第一次搅拌进度
        /// </summary>
        private void Blender1Progress() {
            // Once finished, progress no longer updates even if stirring flags change.
            if (m_isBlender1Finish) {
                return;
            }

            if (m_isOnBlender1Mix) {
                // Progress is active stirring time over 16 seconds, capped at 1; for example 8
                // seconds gives 0.5 and 20 seconds gives 1.
                m_Blender1Process = m_Blender1Timer / m_Blender1TotalTime >= 1 ? 1 : m_Blender1Timer / m_Blender1TotalTime;

                if (progressSlider1 != null && progressSlider1.GetComponent<Slider>()) {
                    progressSlider1.GetComponent<Slider>().normalizedValue = m_Blender1Process;
                }

                // 左右翻转
                if (m_mixPicTimer >= m_mixPicTotalTime) {
                    m_mixPicTimer = 0;
                    // 图片左右翻转
                    if (m_mixFood != null) {
                        m_mixFood.transform.localScale = new Vector3(-m_mixFood.transform.localScale.x,
                            m_mixFood.transform.localScale.y, m_mixFood.transform.localScale.z);
                    }

                    // 播放粒子
                    m_particle.GetComponent<Particle2DSystem>().Play();
                }

                // Both timers grow only while stirring, so letting go or leaving the pot holds
                // progress where it is.
                m_mixPicTimer += Time.deltaTime;
                m_Blender1Timer += Time.deltaTime;
            }
        }

        /// <summary>
        /// 碗的Hover out
        /// </summary>
        private void Blender1HoverOut() {
            // 把图片变回来
            if (!string.IsNullOrEmpty(m_Blender1SpriteStr)) {
                agitator.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
            }

            // 混合
            m_isOnBlender1Mix = false;

            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
        }

        #region Event
        private void OnPotHover(GameObject go) {
            switch (go.name) {
                case "Agitator":
                    Blender1Mix();
                    break;
                default:
                    break;
            }
        }

        private void OnBowlHoverOut(GameObject go) {
            switch (go.name) {
                case "Agitator":
                    Blender1HoverOut();
                    break;
                default:
                    break;
            }
        }
        #endregion

        /// <summary>
        /// 第一次搅拌
        /// </summary>
        private void Blender1Mix() {
            if (m_isBlender1Finish) {
                return;
            }

            Sequence sq = DOTween.Sequence();

            // 第一次碗中出现
            if (!m_isBlender1Trigger) {
                // The first hover only resets and shows the slider. The image swap, mixing sound
                // and stage images begin on a later hover call, so the timer cannot run before at
                // least two calls.
                m_isBlender1Trigger = true;
                if (progressSlider1 != null && progressSlider1.GetComponent<Slider>()) {
                    progressSlider1.GetComponent<Slider>().value = 0;
                    progressSlider1.SetActive(true);
                }
            } else {
                // 把图片换了
                if (!string.IsNullOrEmpty(m_Blender1BowlSpriteStr)) {
                    agitator.GetComponent<DynamicAsset>().url = m_Blender1BowlSpriteStr;
                }

                AudioManager.Instance.PlayMusic(SoundConfig.Sound_liquid_mix);

                // Finishing is decided here, not in Blender1Progress, so the step ends on a hover
                // call made after progress reaches 1. Resetting the food image's scale and
                // position undoes any mirror flip left by stirring.
                if (m_Blender1Process >= 1) {
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
                    // 完成搅拌
                    m_isBlender1Finish = true;

                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_oh_yeah);

                    m_mixFood.transform.localScale = Vector3.one;
                    m_mixFood.transform.localPosition = Vector3.zero;

                    // 步骤3结束
                    StepEnd();
                    return;
                } else {
                    // Stages are tested from highest to lowest, each guarded by its own flag. Each
                    // stage empties the pot with PourFood, adds the next cornmeal image and keeps
                    // the returned object as m_mixFood for flipping.
                    if (m_Blender1Process >= 0.66f && !m_isBlender1Step2) {
                        if (m_slider1Star2 != null) {
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                            m_slider1Star2.SetActive(true);
                        }

                        string filePath = @"2corn_flakes_cut/cornmeal3.png";
                        Vector2 pos = new Vector2() + new Vector2(0.05f, 0);
                        pot.GetComponent<Container>().PourFood();
                        m_mixFood = pot.GetComponent<Container>()
                            .AddFood(filePath, null, true, false, 0.1f, pos, new Vector3(0.95f, 1, 1));

                        AudioManager.Instance.PlaySoundEffect(
                            SoundConfig.Vo_keep_stirring_until_its_nice_and_smooth);
                        m_isBlender1Step2 = true;
                    }

                    if (m_Blender1Process >= 0.33f && !m_isBlender1Step1) {
                        if (m_slider1Star1 != null) {
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                            m_slider1Star1.SetActive(true);
                        }

                        string filePath = @"2corn_flakes_cut/cornmeal2.png";
                        Vector2 pos = new Vector2() + new Vector2(0.05f, 0);
                        pot.GetComponent<Container>().PourFood();
                        m_mixFood = pot.GetComponent<Container>()
                            .AddFood(filePath, null, true, false, 0.1f, pos, new Vector3(0.95f, 1, 1));
                        
                        m_isBlender1Step1 = true;
                    }

                    // Progress is never below 0, so this stage runs on the first mixing call and
                    // sets m_mixFood before the timer can start.
                    if (m_Blender1Process >= 0 && !m_isBlender1Step0) {
                        string filePath = @"2corn_flakes_cut/cornmeal1.png";
                        Vector2 pos = new Vector2() + new Vector2(0.05f, 0);
                        pot.GetComponent<Container>().PourFood();
                        m_mixFood = pot.GetComponent<Container>().AddFood(filePath, null, true, false, 0.1f, pos);

                        m_isBlender1Step0 = true;
                    }
                    // 混合
                    m_isOnBlender1Mix = true;
                }
            }
        }

        protected override void StepEnd() {
            // 把图片变回来
            if (!string.IsNullOrEmpty(m_Blender1SpriteStr)) {
                agitator.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
            }

            // close第一个slider
            if (progressSlider1) {
                progressSlider1.SetActive(false);
            }

            // Dragging is disabled and the agitator slides to x = 10 over 0.8 seconds; it is
            // destroyed and step 4 begins only when that tween completes.
            if (agitator != null) {
                agitator.GetComponent<MySpriteDrag>().enabled = false;
                agitator.transform.DOMoveX(10.0f, 0.8f).SetEase(Ease.InOutBack).OnComplete(() => {
                    Destroy(agitator);
                    goStep(4);
                });
            }
        }
    }
}
