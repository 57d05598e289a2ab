/*
 * Runs a stirring step: the player drags the agitator onto the bowl and holds it there until a
 * 12-second progress bar fills. Hover events from the bowl's PourLogic start mixing through
 * Blender1Mix, and hover-out or end-drag events stop it. While mixing is on, Update advances the
 * timers that fill the slider, mirror the latest food sprite and alternate the smoke sprite.
 * Blender1Mix also checks progress and adds mix1, mix2 and mix3 food images and stars at 0, 0.33
 * and 0.66. Once progress reaches 1, StepEnd slides the agitator away, destroys it and moves on to
 * step 4.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Module5_CroissantScene
{
    public class Step3 : StepBase
    {
        /// <summary>
        /// Supplies the hover events through PourLogic, the Container that receives food images,
        /// and a child named "smoke" used as the mixing effect.
        /// </summary>
        public GameObject bowl;
        /// <summary>
        /// The switch statements below react only when this object is named "Agitator". Start and
        /// the mixing code read its MySpriteDrag, MixLogic and DynamicAsset components.
        /// </summary>
        public GameObject agitator;

        /// <summary>
        /// Needs children named "Star1" and "Star2". Start fails with a null reference if either is
        /// missing.
        /// </summary>
        public GameObject progressSlider1;
        private bool m_isBlender1Finish;
        /// <summary>
        /// When true, Blender1Progress advances the timers each frame. Hover-out and end-drag clear
        /// it, so progress pauses and is kept rather than reset.
        /// </summary>
        private bool m_isOnBlender1Mix;
        /// <summary>
        /// The first bowl hover only sets this flag and shows the slider. Mixing begins on the next
        /// hover call.
        /// </summary>
        private bool m_isBlender1Trigger;
        /// <summary>
        /// Each stage flag makes its threshold's food and star appear at most once, even though
        /// Blender1Mix runs again on every hover call.
        /// </summary>
        private bool m_isBlender1Step0;
        private bool m_isBlender1Step1;
        private bool m_isBlender1Step2;
        private bool m_isBlender1Step3;
        /// <summary>
        /// The timer divided by m_Blender1TotalTime, clamped to the range 0–1.
        /// </summary>
        private float m_Blender1Process;
        private float m_Blender1Timer;
        private float m_mixPicTimer;
        private float m_mixSmokeTimer;
        /// <summary>
        /// Seconds of active mixing needed to fill the bar. For example, 4 s gives a progress of
        /// 0.333, which passes the 0.33 stage.
        /// </summary>
        private float m_Blender1TotalTime = 12f;
        /// <summary>
        /// The food sprite is mirrored every 0.2 s and the smoke sprite swaps every 0.5 s.
        /// </summary>
        private float m_mixPicTotalTime = 0.2f;
        private float m_mixSmokeTotalTime = 0.5f;

        public GameObject m_shadow;
        /// <summary>
        /// Never set false in this class, so the shadow fades on every drag begin.
        /// </summary>
        private bool m_isShowShadow = true;
        private GameObject m_slider1Star1;
        private GameObject m_slider1Star2;
        /// <summary>
        /// The spoon sprite shown while the agitator is away from the bowl. m_Blender1BowlSpriteStr
        /// replaces it while stirring in the bowl.
        /// </summary>
        private string m_Blender1SpriteStr = "5Chocolate_Croissant_cut/4/spoon1.png";
        private string m_Blender1BowlSpriteStr = "5Chocolate_Croissant_cut/4/spoon0.png";
        string m_smoke1Str = "5Chocolate_Croissant_cut/4/smoke1.png";
        string m_smoke2Str = "5Chocolate_Croissant_cut/4/smoke2.png";
        /// <summary>
        /// Holds the food image most recently returned by AddFood. Only this image is mirrored, and
        /// it is restored at the end.
        /// </summary>
        private GameObject m_mixFood;
        private GameObject m_particle;

        void Start()
        {
            // Only MySpriteDrag is checked here. The agitator is also assumed to have a MixLogic.
            if (agitator && agitator.GetComponent<MySpriteDrag>())
            {
                agitator.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                agitator.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                agitator.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                agitator.GetComponent<MixLogic>().OnHoverOutEvent += OnBowlHoverOut;
            }

            if (progressSlider1 != null && progressSlider1.GetComponent<Slider>())
            {
                m_slider1Star1 = progressSlider1.transform.Find("Star1").gameObject;
                m_slider1Star2 = progressSlider1.transform.Find("Star2").gameObject;

                m_slider1Star1.SetActive(false);
                m_slider1Star2.SetActive(false);

                progressSlider1.GetComponent<Slider>().normalizedValue = 0;
            }

            if (bowl)
            {
                // Any object name other than "Agitator" is ignored by the hover handlers this
                // registers.
                m_particle = bowl.transform.Find("smoke").gameObject;
                bowl.GetComponent<PourLogic>().OnHoverEvent += OnBowlHover;
            }

            this._moveinEndAction = () =>
            {
                GuideManager.Instance.ShowGuideMove(agitator.transform.position, bowl.transform.position);
            };

            // The agitator and its shadow enter with the same duration and offset, so they arrive
            // together.
            Movein(agitator, 0.8f, 10);
            Movein(m_shadow, 0.8f, 10);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
            bowl.SetActive(true);


        }

        void Update()
        {
            Blender1Progress();
        }

        protected override void OnEndDragActionFood(MySpriteDrag spriteDrag)
        {
            // Releasing the agitator stops mixing the same way Blender1HoverOut does, so progress
            // pauses without being lost.
            base.OnEndDragActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name)
            {
                case "Agitator":
                    m_isOnBlender1Mix = false;
                    m_particle.SetActive(false);
                    if (!string.IsNullOrEmpty(m_Blender1SpriteStr))
                    {
                        agitator.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
                    }
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
                    break;
            }
        }

        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnBeginDragActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name)
            {
                case "Agitator":
                    if (m_isShowShadow)
                    {
                        // Passes true when a drag starts; OnTweenBackActionFood passes false when
                        // the agitator returns.
                        ShadowFade(m_shadow, true);
                    }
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
            }
        }

        /// <summary>
        /// Called each frame from Update. Nothing happens unless mixing is active and unfinished.
        /// This method only fills the bar; the completion check at progress 1 runs in Blender1Mix
        /// on a later hover call.
        /// </summary>
        private void Blender1Progress()
        {
            if (m_isBlender1Finish)
            {
                return;
            }
            if (m_isOnBlender1Mix)
            {
                // 控制进度条
                m_Blender1Process = m_Blender1Timer / m_Blender1TotalTime >= 1 ? 1 : m_Blender1Timer / m_Blender1TotalTime;
                // The slider shows the clamped value, so it stops at full even if the timer goes
                // past 12 s.
                if (progressSlider1 != null && progressSlider1.GetComponent<Slider>())
                {
                    progressSlider1.GetComponent<Slider>().normalizedValue = m_Blender1Process;
                }

                if (m_mixPicTimer >= m_mixPicTotalTime)
                {
                    m_mixPicTimer = 0;
                    if (m_mixFood != null)
                    {
                        // Negating the x scale mirrors the image in place. Doing this every 0.2 s
                        // makes the food appear to be stirred.
                        m_mixFood.transform.localScale = new Vector3(-m_mixFood.transform.localScale.x, m_mixFood.transform.localScale.y, m_mixFood.transform.localScale.z);
                    }
                }

                if (m_mixSmokeTimer >= m_mixSmokeTotalTime)
                {
                    m_mixSmokeTimer = 0;
                    // Any URL other than smoke1, including the one set at start, switches to
                    // smoke1. After that it alternates between the two.
                    if (m_particle.GetComponent<DynamicAsset>().url == m_smoke1Str)
                    {
                        m_particle.GetComponent<DynamicAsset>().url = m_smoke2Str;
                    }
                    else
                    {
                        m_particle.GetComponent<DynamicAsset>().url = m_smoke1Str;
                    }

                }


                // The timers advance after the checks, so each threshold takes effect one frame
                // later.
                m_mixSmokeTimer += Time.deltaTime;
                m_mixPicTimer += Time.deltaTime;
                m_Blender1Timer += Time.deltaTime;
            }
        }
        /// <summary>
        /// Mirrors the end-drag handling: restores the spoon sprite, pauses progress, hides the
        /// smoke and stops the looping mix sound.
        /// </summary>
        private void Blender1HoverOut()
        {
            if (!string.IsNullOrEmpty(m_Blender1SpriteStr))
            {
                agitator.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
            }
            m_isOnBlender1Mix = false;
            m_particle.SetActive(false);
            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
        }
        private void OnBowlHover(GameObject go)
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

        private void OnBowlHoverOut(GameObject go)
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
        /// Runs on every bowl hover call from the agitator. The first call only arms the step.
        /// Later calls switch to the in-bowl sprite and start the smoke and sound, then either
        /// finish the step or trigger any stage whose threshold has been passed.
        /// </summary>
        private void Blender1Mix()
        {
            if (m_isBlender1Finish)
            {
                return;
            }
            var seq = DOTween.Sequence();
            if (!m_isBlender1Trigger)
            {
                m_isBlender1Trigger = true;
                if (progressSlider1 != null && progressSlider1.GetComponent<Slider>())
                {
                    // The bar resets to 0 before it is shown. Progress itself stays 0 because
                    // mixing has not started yet.
                    progressSlider1.GetComponent<Slider>().value = 0;
                    progressSlider1.SetActive(true);
                }
                return;
            }
            if (!string.IsNullOrEmpty(m_Blender1BowlSpriteStr))
            {
                agitator.GetComponent<DynamicAsset>().url = m_Blender1BowlSpriteStr;
            }
            m_particle.SetActive(true);
            AudioManager.Instance.PlayMusic(SoundConfig.Sound_liquid_mix, 1, true);
            // Progress reaches 1 only through Blender1Progress. The step therefore finishes on the
            // first hover call after 12 s of accumulated mixing.
            if (m_Blender1Process >= 1)
            {
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding, 1, 0);
                m_isBlender1Finish = true;
                m_particle.SetActive(false);
                if (m_mixFood != null)
                {
                    // A negative x means the image is mirrored at that moment. Flipping it back
                    // leaves the food facing its normal way.
                    if (m_mixFood.transform.localScale.x < 0)
                    {
                        // 还原
                        m_mixFood.transform.localScale = new Vector3(-m_mixFood.transform.localScale.x, m_mixFood.transform.localScale.y, m_mixFood.transform.localScale.z);
                    }
                }
                // Because m_isBlender1Finish is now set, later hover calls and Update return
                // early.
                StepEnd();
            }
            else
            {

                // Stages are checked from highest to lowest. If one call passes several
                // thresholds, the lowest stage runs last, and its food becomes m_mixFood.
                if (m_Blender1Process >= 0.66f && !m_isBlender1Step2)
                {
                    if (m_slider1Star2 != null)
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                        m_slider1Star2.SetActive(true);
                    }
                    // 打出混合后的面包渣
                    string foodStr = "5Chocolate_Croissant_cut/4/mix3.png";
                    Vector2 offsetPos = Vector2.zero + new Vector2(0.05f, -0.4f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5F);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(foodStr, null, true, false, 0.1F, offsetPos, new Vector3(1, 1, 1));
                    m_isBlender1Step2 = true;
                }
                if (m_Blender1Process >= 0.33f && !m_isBlender1Step1)
                {
                    if (m_slider1Star1 != null)
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                        m_slider1Star1.SetActive(true);
                    }
                    // 打出混合后的面包渣
                    string foodStr = "5Chocolate_Croissant_cut/4/mix2.png";
                    Vector2 offsetPos = Vector2.zero + new Vector2(0.05f, -0.4f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5F);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(foodStr, null, true, false, 0.1F, offsetPos, new Vector3(1, 1, 1));
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_keep_stirring_until_its_even);
                    m_isBlender1Step1 = true;
                }
                // Progress is never negative, so this stage runs on the first mixing call and adds
                // the first food image.
                if (m_Blender1Process >= 0 && !m_isBlender1Step0)
                {
                    // 打出混合后的面包渣
                    string foodStr = "5Chocolate_Croissant_cut/4/mix1.png";
                    Vector2 offsetPos = Vector2.zero + new Vector2(0.05f, -0.4f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5F);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(foodStr, null, true, false, 0.1F, offsetPos);
                    m_isBlender1Step0 = true;
                }

                // Set after the checks, so the timers start counting on the first mixing hover
                // call.
                m_isOnBlender1Mix = true;
            }
        }

        /// <summary>
        /// Overrides the base method without calling it. Instead it moves on to step 4 itself once
        /// the exit tween finishes.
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

            if (this.agitator != null)
            {
                // Disabling drag stops the player from grabbing the agitator while it slides off
                // to the right.
                this.agitator.GetComponent<MySpriteDrag>().enabled = false;
                this.agitator.transform.DOMoveX(10, 0.8f).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    GameObject.Destroy(this.agitator);
                    // The step advances only after the 0.8 s tween has finished and the agitator
                    // has been destroyed.
                    this.goStep(4);
                });
            }
        }
    }
}
