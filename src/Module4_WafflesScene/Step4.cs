/*
 * Runs one mixing step of a waffle scene in which two draggable blenders slide in and the player
 * mixes the bowl with whichever one they hover over it. The first hover only commits to that
 * blender and sends the other away. Later hovers start or resume mixing, and hover-out or drag-end
 * pause it. While mixing is on, Update advances a shared timer, and progress is that timer over 16
 * seconds. Stage pictures and slider stars at 0, 0.25, 0.5 and 0.75 are checked only when the bowl
 * raises its hover event. Reaching 1 on such an event ends the step through StepEnd.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Module4_WafflesScene
{
    public class Step4 : StepBase
    {

        /// <summary>
        /// Scene references are assigned in the Inspector; bowl is used without a null check in
        /// Start and the mix methods, so it must always be set.
        /// </summary>
        public GameObject bg;
        public GameObject bowl;
        public GameObject normalBlender;
        public GameObject elecBlender;
        public GameObject progressSlider;
        public GameObject m_normalshadow;        //阴影
        public GameObject m_elecshadow;          //阴影

        bool m_isShowShadow = true;        //生成阴影
        /// <summary>
        /// Set once progress reaches 1 on a hover; after that BlenderProgress and both mix methods
        /// return at once, so mixing can never restart.
        /// </summary>
        bool m_isBlenderFinish = false;
        /// <summary>
        /// The only switch for the per-frame timer: set true by a mix call after the trigger hover,
        /// and cleared by hover-out or drag-end.
        /// </summary>
        bool m_isOnBlenderMix = false;
        /// <summary>
        /// False until the first hover of either blender. That hover only picks the blender, so
        /// mixing really begins on the next hover.
        /// </summary>
        bool m_isBlenderTrigger = false;
        /// <summary>
        /// One flag per stage threshold (0, 0.25, 0.5, 0.75), so each stage picture and star is
        /// added once even when hovers repeat.
        /// </summary>
        bool m_isBlenderStep0 = false;
        bool m_isBlenderStep1 = false;
        bool m_isBlenderStep2 = false;
        bool m_isBlenderStep3 = false;
        /// <summary>
        /// Guards the electric mixer animation so repeated hovers do not restart it; cleared
        /// whenever mixing pauses.
        /// </summary>
        bool m_isMixing = false;



        /// <summary>
        /// Seconds of accumulated mixing needed to reach full progress; 4 seconds of mixing gives 4
        /// / 16 = 0.25.
        /// </summary>
        private float m_BlenderTotalTime = 16;
        float m_BlenderProcess = 0;
        float m_BlenderTimer = 0;

        /// <summary>
        /// Interval in seconds between flips of the food picture and particle bursts while mixing.
        /// </summary>
        private float m_mixPicTotalTime = 0.2f;
        private float m_mixPicTimer = 0;

        /// <summary>
        /// The plain sprite is restored whenever normal mixing pauses, and the bowl sprite is shown
        /// while it mixes.
        /// </summary>
        string m_Blender1SpriteStr = "4Waffles_cut/5-6/normalblender.png";
        string m_Blender1BowlSpriteStr = "4Waffles_cut/5-6/normalblender_bowl.png";

        string m_ElecBlenderSpriteStr = "4Waffles_cut/5-6/mixer1.png";
        /// <summary>
        /// Prefix handed to AnimationHelp as a frame list, not a single file.
        /// </summary>
        string m_ElecBlenderSpriteStrList = "4Waffles_cut/5-6/mixer";

        string m_ElecBlenderBowlSpriteStr = "4Waffles_cut/5-6/mixerbowl1.png";
        string m_ElecBlenderBowlSpriteStrList = "4Waffles_cut/5-6/mixerbowl";

        GameObject m_normalparticle;
        GameObject m_elecparticle;
        /// <summary>
        /// Points at the chosen blender's CreamBit particle once the trigger hover picks a blender,
        /// and stays null before that. BlenderProgress is safe because mixing cannot be on until
        /// then.
        /// </summary>
        GameObject m_particle;

        GameObject m_mixer;

        GameObject m_sliderStar1;
        GameObject m_sliderStar2;
        GameObject m_sliderStar3;

        /// <summary>
        /// The food picture most recently added to the bowl by a stage; null until stage 0 fires,
        /// which is why BlenderProgress checks it.
        /// </summary>
        private GameObject m_mixFood;

        void Start()
        {
            if (bg)
            {
                bg.GetComponent<DynamicAsset>().url = "bg_display/bg1.png";
            }
            if (normalBlender)
            {
                // Both blenders share the same three drag handlers and one hover-out handler; each
                // handler tells them apart by GameObject name.
                normalBlender.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                normalBlender.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                normalBlender.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                normalBlender.GetComponent<MixLogic>().OnHoverOutEvent += OnBowlHoverOut;
                m_normalparticle = normalBlender.transform.Find("CreamBit").gameObject;
            }
            if (elecBlender)
            {
                elecBlender.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                elecBlender.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                elecBlender.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                elecBlender.GetComponent<MixLogic>().OnHoverOutEvent += OnBowlHoverOut;
                m_mixer = elecBlender.transform.Find("mixer").gameObject;
                m_elecparticle = elecBlender.transform.Find("CreamBit").gameObject;
            }
            // The stars start hidden and the slider at zero, and the star references stay null
            // when there is no slider; the stage code checks them for null for that reason.
            if (progressSlider != null && progressSlider.GetComponent<Slider>())
            {
                m_sliderStar1 = progressSlider.transform.Find("Star1").gameObject;
                m_sliderStar2 = progressSlider.transform.Find("Star2").gameObject;
                m_sliderStar3 = progressSlider.transform.Find("Star3").gameObject;
                m_sliderStar1.SetActive(false);
                m_sliderStar2.SetActive(false);
                m_sliderStar3.SetActive(false);
                progressSlider.GetComponent<Slider>().normalizedValue = 0;
            }
            // The bowl reports hover-in; hover-out comes from each blender's MixLogic, so starting
            // and stopping are driven by different components.
            bowl.GetComponent<PourLogic>().OnHoverEvent += OnBowlHover;
            _nextButtonClick += nextButtonClick;

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out, 1f);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_try_automatic_mixer_to_mix_your_food_even_quicker, 1);

            // Runs after the move-in finishes and points the guide from the normal blender to the
            // bowl.
            _moveinEndAction = () => { GuideManager.Instance.ShowGuideMove(normalBlender.transform.position, bowl.transform.position, true); };
            // Each shadow moves in with the same duration and offset as its blender so the two
            // stay aligned; the blenders use offsets of opposite sign.
            Movein(normalBlender, 0.8f, 10);
            Movein(m_normalshadow, 0.8f, 10);
            Movein(elecBlender, 0.8f, -10);
            Movein(m_elecshadow, 0.8f, -10);

            bowl.SetActive(true);
        }

        // Update is called once per frame
        void Update()
        {
            // Only advances time and visuals. Stage changes and finishing happen in the
            // hover-driven mix methods.
            BlenderProgress();
        }

        /// <summary>
        /// Dropping a blender pauses mixing but keeps m_BlenderTimer, so the next hover resumes
        /// progress from where it stopped.
        /// </summary>
        protected override void OnEndDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnEndDragActionFood(spriteDrag);
            // Matched by GameObject name, so renaming either blender in the scene silently drops
            // it into the default branch.
            switch (spriteDrag.gameObject.name)
            {
                case "NormalBlender":
                    m_isOnBlenderMix = false;
                    if (!string.IsNullOrEmpty(m_Blender1SpriteStr))
                    {
                        normalBlender.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
                    }
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
                    break;
                case "ElecBlender":
                    m_isOnBlenderMix = false;
                    // Stops the electric animation and puts back the still mixer sprite, the same
                    // as ElecBlenderHoverOut.
                    m_mixer.GetComponent<AnimationHelp>().StopAnimation(true);
                    m_mixer.GetComponent<DynamicAsset>().url = m_ElecBlenderSpriteStr;
                    m_isMixing = false;
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
                    break;
                default:

                    break;
            }
        }

        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnBeginDragActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name)
            {
                case "NormalBlender":
                    if (m_isShowShadow)
                        ShadowFade(m_normalshadow, true);
                    break;
                case "ElecBlender":
                    if (m_isShowShadow)
                        ShadowFade(m_elecshadow, true);
                    break;
            }
        }

        protected override void OnTweenBackActionFood(MySpriteDrag spriteDrag)
        {
            base.OnTweenBackActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name)
            {
                case "NormalBlender":
                    ShadowFade(m_normalshadow, false);
                    break;
                case "ElecBlender":
                    if (m_isShowShadow)
                        ShadowFade(m_elecshadow, false);
                    break;
            }
        }

        void BlenderProgress()
        {
            if (m_isBlenderFinish)
                return;
            if (m_isOnBlenderMix)
            {
                // Clamped to 1, so a timer of 20 s gives 20 / 16 = 1.25, stored as 1.
                m_BlenderProcess = m_BlenderTimer / m_BlenderTotalTime >= 1 ? 1 : m_BlenderTimer / m_BlenderTotalTime;

                if (progressSlider != null && progressSlider.GetComponent<Slider>())
                {
                    progressSlider.GetComponent<Slider>().normalizedValue = m_BlenderProcess;
                }
                // Every 0.2 s of mixing, the current food picture is mirrored on x and a particle
                // burst plays, so the picture flips back and forth while mixing goes on.
                if (m_mixPicTimer >= m_mixPicTotalTime)
                {
                    m_mixPicTimer = 0;
                    if (m_mixFood != null)
                    {
                        m_mixFood.transform.localScale = new Vector3(-m_mixFood.transform.localScale.x, m_mixFood.transform.localScale.y, m_mixFood.transform.localScale.z);
                    }
                    m_particle.GetComponent<Particle2DSystem>().Play();
                }
                // Both timers grow only while mixing is on, so pauses do not count toward
                // progress.
                m_mixPicTimer += Time.deltaTime;
                m_BlenderTimer += Time.deltaTime;
            }
        }

        /// <summary>
        /// Reverses the visible and audio effects of NormalBlenderMix and stops the timer; progress
        /// and stage flags are kept.
        /// </summary>
        private void NormalBlenderHoverOut()
        {
            if (!string.IsNullOrEmpty(m_Blender1SpriteStr))
            {
                normalBlender.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
            }
            m_isOnBlenderMix = false;
            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
        }
        private void ElecBlenderHoverOut()
        {
            m_mixer.GetComponent<AnimationHelp>().StopAnimation(true);
            m_mixer.GetComponent<DynamicAsset>().url = m_ElecBlenderSpriteStr;
            m_isMixing = false;
            m_isOnBlenderMix = false;
            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
        }
        /// <summary>
        /// Routes the bowl's hover to the mixer that matches the hovering object's name; other
        /// objects are ignored.
        /// </summary>
        private void OnBowlHover(GameObject go)
        {
            switch (go.name)
            {
                case "NormalBlender":
                    NormalBlenderMix();
                    break;
                case "ElecBlender":
                    ElecBlenderMix();
                    break;
                default:
                    break;
            }
        }
        private void OnBowlHoverOut(GameObject go)
        {
            switch (go.name)
            {
                case "NormalBlender":
                    NormalBlenderHoverOut();
                    break;
                case "ElecBlender":
                    ElecBlenderHoverOut();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The first call only commits: it shows the slider at zero, sends the electric blender and
        /// its shadow out, and picks the normal particle. Later calls swap in the bowl sprite, loop
        /// the mixing sound, finish at progress 1, or fire any stage whose threshold is passed.
        /// </summary>
        private void NormalBlenderMix()
        {
            if (m_isBlenderFinish) return;
            Sequence s = DOTween.Sequence();
            if (!m_isBlenderTrigger)
            {
                m_isBlenderTrigger = true;
                if (progressSlider != null && progressSlider.GetComponent<Slider>())
                {
                    progressSlider.GetComponent<Slider>().value = 0;
                    progressSlider.SetActive(true);
                }
                if (elecBlender)
                {
                    Moveout(elecBlender, 0.8f, true, -10);
                    Moveout(m_elecshadow, 0.8f, true, -10);
                }
                m_particle = m_normalparticle;
            }
            else
            {
                if (!string.IsNullOrEmpty(m_Blender1BowlSpriteStr))
                    normalBlender.GetComponent<DynamicAsset>().url = m_Blender1BowlSpriteStr;
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_liquid_mix, 1, true);
                // Finishing is checked before the stages and returns early, so stages not yet
                // fired are skipped at that point. Progress is never checked between hovers, so
                // the step ends only on a hover after the timer reaches 16 s.
                if (m_BlenderProcess >= 1)
                {
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding, 1f);
                    m_isBlenderFinish = true;
                    StepEnd();
                    return;
                }
                // Thresholds are tested from highest to lowest, each once by its flag. Each stage
                // pours, adds a new food picture at the same offset and makes it m_mixFood for the
                // flip effect.
                if (m_BlenderProcess >= 0.75f && !m_isBlenderStep3)
                {
                    if (m_sliderStar3 != null)
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect, 1f);
                        m_sliderStar3.SetActive(true);
                    }
                    string str = "4Waffles_cut/5-6/mix6.png";
                    Vector2 offsetv = new Vector2(0.05f, -0.5f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5f);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(str, null, true, false, 0.1f, offsetv, new Vector3(1f, 1f, 1f));
                    m_isBlenderStep3 = true;
                }
                if (m_BlenderProcess >= 0.5f && !m_isBlenderStep2)
                {
                    if (m_sliderStar2 != null)
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect, 1f);
                        m_sliderStar2.SetActive(true);
                    }
                    string str = "4Waffles_cut/5-6/mix4.png";
                    Vector2 offsetv = new Vector2(0.05f, -0.5f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5f);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(str, null, true, false, 0.1f, offsetv, new Vector3(1f, 1f, 1f));
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_keep_stirring_until_its_nice_and_smooth, 1f);
                    m_isBlenderStep2 = true;
                }
                if (m_BlenderProcess >= 0.25f && !m_isBlenderStep1)
                {
                    if (m_sliderStar1 != null)
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect, 1f);
                        m_sliderStar1.SetActive(true);
                    }
                    string str = "4Waffles_cut/5-6/mix2.png";
                    Vector2 offsetv = new Vector2(0.05f, -0.5f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5f);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(str, null, true, false, 0.1f, offsetv, new Vector3(1f, 1f, 1f));
                    m_isBlenderStep1 = true;
                }
                // Progress is never negative, so this fires on the first mixing call and puts the
                // first food picture in the bowl.
                if (m_BlenderProcess >= 0 && !m_isBlenderStep0)
                {
                    string str = "4Waffles_cut/5-6/mix1.png";
                    Vector2 offsetv = new Vector2(0.05f, -0.5f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5f);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(str, null, true, false, 0.1f, offsetv, new Vector3(1f, 1f, 1f));
                    m_isBlenderStep0 = true;
                }
                // Set last, so Update starts counting only after this call's stage work is done.
                m_isOnBlenderMix = true;
            }
        }

        /// <summary>
        /// Mirrors NormalBlenderMix for the electric mixer: the first call commits and sends the
        /// normal blender out, and later calls run the same finish and stage logic. Instead of
        /// swapping a sprite, it starts a looping frame animation built from the mixer-bowl prefix.
        /// </summary>
        private void ElecBlenderMix()
        {
            if (m_isBlenderFinish) return;

            Sequence s = DOTween.Sequence();
            if (!m_isBlenderTrigger)
            {
                m_isBlenderTrigger = true;
                if (progressSlider != null && progressSlider.GetComponent<Slider>())
                {
                    progressSlider.GetComponent<Slider>().value = 0;
                    progressSlider.SetActive(true);
                }
                if (normalBlender)
                {
                    Moveout(normalBlender, 0.8f, true, -10);
                    Moveout(m_normalshadow, 0.8f, true, -10);
                }
                m_particle = m_elecparticle;
            }
            else
            {
                // The animation starts only when it is not already running; hover-out, drag-end
                // and StepEnd clear the flag so the next hover restarts it.
                if (!m_isMixing)
                {
                    m_isMixing = true;
                    m_mixer.GetComponent<AnimationHelp>().SetAnimationList(m_ElecBlenderBowlSpriteStrList, 1, 3, true);
                    m_mixer.GetComponent<AnimationHelp>().PlayAnimation();
                }
                // The looping mixing music is requested on every hover, not only the first.
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_liquid_mix, 1, true);
                if (m_BlenderProcess >= 1)
                {
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_liquid_mix);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding, 1f);
                    m_isBlenderFinish = true;
                    StepEnd();
                    return;
                }
                // The same four stage checks as the normal blender, sharing the same flags and
                // stars, so progress belongs to the step rather than to a blender.
                if (m_BlenderProcess >= 0.75f && !m_isBlenderStep3)
                {
                    if (m_sliderStar3 != null)
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect, 1f);
                        m_sliderStar3.SetActive(true);
                    }
                    string str = "4Waffles_cut/5-6/mix6.png";
                    Vector2 offsetv = new Vector2(0.05f, -0.5f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5f);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(str, null, true, false, 0.1f, offsetv, new Vector3(1f, 1f, 1f));
                    m_isBlenderStep3 = true;
                }
                if (m_BlenderProcess >= 0.5f && !m_isBlenderStep2)
                {
                    if (m_sliderStar2 != null)
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect, 1f);
                        m_sliderStar2.SetActive(true);
                    }
                    string str = "4Waffles_cut/5-6/mix4.png";
                    Vector2 offsetv = new Vector2(0.05f, -0.5f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5f);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(str, null, true, false, 0.1f, offsetv, new Vector3(1f, 1f, 1f));
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_keep_stirring_until_its_nice_and_smooth, 1f);
                    m_isBlenderStep2 = true;
                }
                if (m_BlenderProcess >= 0.25f && !m_isBlenderStep1)
                {
                    if (m_sliderStar1 != null)
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect, 1f);
                        m_sliderStar1.SetActive(true);
                    }
                    string str = "4Waffles_cut/5-6/mix2.png";
                    Vector2 offsetv = new Vector2(0.05f, -0.5f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5f);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(str, null, true, false, 0.1f, offsetv, new Vector3(1f, 1f, 1f));
                    m_isBlenderStep1 = true;
                }
                if (m_BlenderProcess >= 0 && !m_isBlenderStep0)
                {
                    string str = "4Waffles_cut/5-6/mix1.png";
                    Vector2 offsetv = new Vector2(0.05f, -0.5f);
                    bowl.GetComponent<Container>().PourFood(true, 0.5f);
                    m_mixFood = bowl.GetComponent<Container>().AddFood(str, null, true, false, 0.1f, offsetv, new Vector3(1f, 1f, 1f));
                    m_isBlenderStep0 = true;
                }
                m_isOnBlenderMix = true;
            }
        }


        /// <summary>
        /// Disables dragging and restores still sprites for each blender still present. Each shadow
        /// is destroyed at once, and each blender slides to x = 10 over 0.8 s and is destroyed at
        /// the end. base.StepEnd runs from each completion callback, once for every blender that is
        /// non-null here.
        /// </summary>
        protected override void StepEnd()
        {
            if (progressSlider)
            {
                progressSlider.SetActive(false);

            }
            if (normalBlender != null)
            {
                if (!string.IsNullOrEmpty(m_Blender1SpriteStr))
                {
                    normalBlender.GetComponent<DynamicAsset>().url = m_Blender1SpriteStr;
                }
                // Dragging is turned off first so the player cannot grab the blender while it
                // slides out.
                normalBlender.GetComponent<MySpriteDrag>().enabled = false;
                Destroy(m_normalshadow);
                normalBlender.transform.DOMoveX(10, 0.8f).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    Destroy(normalBlender);
                    base.StepEnd();
                });
            }
            if (elecBlender != null)
            {
                m_mixer.GetComponent<AnimationHelp>().StopAnimation(true);
                m_mixer.GetComponent<DynamicAsset>().url = m_ElecBlenderSpriteStr;
                m_isMixing = false;
                elecBlender.GetComponent<MySpriteDrag>().enabled = false;
                Destroy(m_elecshadow);
                elecBlender.transform.DOMoveX(10, 0.8f).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    Destroy(elecBlender);
                    base.StepEnd();
                });
            }
        }

        /// <summary>
        /// Hooked to the base next-button event in Start; moves the scene to step 5.
        /// </summary>
        void nextButtonClick()
        {
            goStep(5);
        }

    }
}
