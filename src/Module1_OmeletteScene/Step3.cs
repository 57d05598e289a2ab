/*
 * Runs the seasoning stage: salt and pepper shakers slide in, and each is poured into the bowl
 * once, when its drag hovers over the bowl. A hover calls PourSalt or PourPepper, which locks the
 * tool, wires three PourTool callbacks and starts the pour. The callbacks spawn and later release
 * a particle effect, add the seasoning image to this bowl, copy it into the Step4 bowl's texture
 * lists and tick the menu entry. The step moves to step 4 when the second of the two pours reaches
 * its onPourEnd.
 */
using UnityEngine;
using DG.Tweening;

namespace Module1_OmeletteScene
{
    public class Step3 : StepBase
    {

        public GameObject bowl;
        public GameObject salt;
        public GameObject pepper;

        /// <summary>
        /// Shadow children of each shaker, faded by the drag handlers.
        /// </summary>
        GameObject m_saltshadow;
        GameObject m_peppershadow;

        /// <summary>
        /// m_isPourSalt and m_isPourPepper block a second pour of the same shaker; the Finish flags
        /// are set in onPourEnd and together decide when StepEnd runs.
        /// </summary>
        bool m_isPourSalt;
        bool m_isPourSaltFinish;
        bool m_isPourPepper;
        bool m_isPourPepperFinish;

        /// <summary>
        /// Hooks both shakers' drag events, finds their shadow children and slides them in; the
        /// voice prompt and the guide from salt to bowl are set up only in the salt branch, and the
        /// bowl's hover event is routed to OnBowlHover.
        /// </summary>
        void Start()
        {
            if (salt && salt.GetComponent<MySpriteDrag>())
            {
                salt.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                salt.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                salt.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                m_saltshadow = salt.transform.Find("shadow").gameObject;

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out, 1f, 0);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_5salt_5pepper, 1f, 0);

                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(salt.transform.position, bowl.transform.position, true);
                };
                Movein(salt, 0.8f, 10);
            }
            
            if (pepper && pepper.GetComponent<MySpriteDrag>())
            {
                pepper.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                pepper.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                pepper.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                m_peppershadow = pepper.transform.Find("shadow").gameObject;
                Movein(pepper, 0.8f, 10);
            }

            bowl.GetComponent<PourLogic>().OnHoverEvent += OnBowlHover;
        }

        void Update()
        {
        }

        /// <summary>
        /// Fades the matching shaker's shadow on pick-up; OnTweenBackActionFood reverses it when a
        /// shaker tweens back.
        /// </summary>
        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnBeginDragActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name)
            {
                case "Salt":
                    ShadowFade(m_saltshadow, true);
                    break;
                case "Pepper":
                    ShadowFade(m_peppershadow, true);
                    break;
            }
        }

        protected override void OnTweenBackActionFood(MySpriteDrag spriteDrag)
        {
            base.OnTweenBackActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name)
            {
                case "Salt":
                    ShadowFade(m_saltshadow, false);
                    break;
                case "Pepper":
                    ShadowFade(m_peppershadow, false);
                    break;
            }

        }

        /// <summary>
        /// Routes by object name, so the shakers must be named Salt and Pepper.
        /// </summary>
        void OnBowlHover(GameObject go)
        {
            switch (go.name)
            {
                case "Salt":
                    PourSalt();
                    break;
                case "Pepper":
                    PourPepper();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Starts the salt pour only once. Auto-return is turned off, and running tweens, rotation
        /// and scale are reset so the pour starts from the tool's default pose; sorting order 200
        /// keeps the shaker drawn on top until pouring begins.
        /// </summary>
        void PourSalt()
        {
            if (m_isPourSalt)
                return;
            m_isPourSalt = true;
            salt.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            salt.GetComponent<SpriteRenderer>().sortingOrder = 200;
            GameObject go = null;

            salt.transform.DOKill();
            salt.GetComponent<MySpriteDrag>().SetDefaultRotation();
            salt.GetComponent<MySpriteDrag>().SetDefaultScale();

            // All three callbacks are assigned before DoPourIngredient so they are in place when
            // the pour starts; without a PourTool nothing is poured and m_isPourSalt stays set.
            if (salt.GetComponent<PourTool>())
            {
                // Moves the shaker to order 40 on the item layer, the same as its particle system,
                // so both draw at one depth while pouring.
                salt.GetComponent<PourTool>().onPouring = delegate
                {
                    AudioManager.Instance.PlayMusic(SoundConfig.Sound_salt_shaker, 1, true);

                    salt.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                    salt.GetComponent<SpriteRenderer>().sortingOrder = 40;
                    // The particle object is parented to the shaker at its trigger child, so it
                    // follows the shaker while pouring.
                    go = Instantiate(Resources.Load("Prefab/PourSalt")) as GameObject;
                    go.transform.SetParent(salt.transform);
                    go.transform.localPosition = salt.transform.Find("trigger").transform.localPosition + new Vector3(0f, 0f, 0f);
                    go.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
                    go.GetComponent<Particle2DSystem>().sortingOrder = 40;


                    string url = "1omellette_cut/make1/bowl_salt.png";
                    Vector2 texturePos = Vector2.zero;
                    bowl.GetComponent<Container>().AddFood(url, null, true, false, 3f, texturePos);

                    // Records the salt image and its position in the Step4 bowl's Container lists
                    // so that bowl can show the same layer; this needs a sibling named Step4 with
                    // a child named Bowl.
                    Transform mix = transform.parent.Find("Step4").Find("Bowl");
                    mix.GetComponent<Container>().m_foodTextureArr.Add(url);
                    mix.GetComponent<Container>().m_foodTexturePos.Add(texturePos);
                };
                // go is assigned only in onPouring, so this relies on onPouring having run first.
                // Detaching the particles from the shaker before stopping them means they no
                // longer follow it, and the object is destroyed after 5 s.
                salt.GetComponent<PourTool>().onPourFinish = delegate
                {
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_salt_shaker);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_talented, 1f, 0);

                    go.transform.SetParent(salt.transform.parent);
                    go.GetComponent<Particle2DSystem>().Stop(false);

                    if (go != null)
                    {
                        GameObject.Destroy(go, 5);
                    }

                    // Marks the salt entry done when a menu layer is present.
                    if (menuLayer)
                    {
                        menuLayer.MakeFinish(MenuLayer.salt5g);
                    }
                };

                // Whichever shaker's onPourEnd fires second sees both flags set and ends the step;
                // the first only records its own flag.
                salt.GetComponent<PourTool>().onPourEnd = delegate
                {
                    m_isPourSaltFinish = true;
                    if (m_isPourSaltFinish && m_isPourPepperFinish)
                    {
                        StepEnd();
                    }
                };
                // Dragging is disabled so the shaker cannot be moved during the pour.
                salt.GetComponent<MySpriteDrag>().enabled = false;

                salt.GetComponent<PourTool>().DoPourIngredient();
            }
        }
        /// <summary>
        /// Same sequence as PourSalt for the pepper shaker, with its own prefab, bowl image, voice
        /// line and menu entry; it plays the same shaker loop sound.
        /// </summary>
        void PourPepper()
        {
            if (m_isPourPepper)
                return;
            m_isPourPepper = true;
            pepper.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            pepper.GetComponent<SpriteRenderer>().sortingOrder = 200;
            GameObject go = null;

            pepper.transform.DOKill();
            pepper.GetComponent<MySpriteDrag>().SetDefaultRotation();
            pepper.GetComponent<MySpriteDrag>().SetDefaultScale();

            if (pepper.GetComponent<PourTool>())
            {
                pepper.GetComponent<PourTool>().onPouring = delegate
                {
                    AudioManager.Instance.PlayMusic(SoundConfig.Sound_salt_shaker, 1, true);

                    pepper.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                    pepper.GetComponent<SpriteRenderer>().sortingOrder = 40;
                    go = Instantiate(Resources.Load("Prefab/PourPepper")) as GameObject;
                    go.transform.SetParent(pepper.transform);
                    go.transform.localPosition = pepper.transform.Find("trigger").transform.localPosition + new Vector3(0f, 0f, 0f);
                    go.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
                    go.GetComponent<Particle2DSystem>().sortingOrder = 40;


                    string url = "1omellette_cut/make1/bowl_pepper.png";
                    Vector2 texturePos = Vector2.zero;
                    bowl.GetComponent<Container>().AddFood(url, null, true, false, 3f, texturePos);

                    // The pepper image is appended to the Step4 bowl's lists after or before the
                    // salt image, depending on which pour reaches onPouring first.
                    Transform mix = transform.parent.Find("Step4").Find("Bowl");
                    mix.GetComponent<Container>().m_foodTextureArr.Add(url);
                    mix.GetComponent<Container>().m_foodTexturePos.Add(texturePos);
                };
                pepper.GetComponent<PourTool>().onPourFinish = delegate
                {
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_salt_shaker);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_sweet, 1f, 0);

                    go.transform.SetParent(pepper.transform.parent);
                    go.GetComponent<Particle2DSystem>().Stop(false);
                    if (go != null)
                    {
                        GameObject.Destroy(go, 5);
                    }
                    if (menuLayer)
                    {
                        menuLayer.MakeFinish(MenuLayer.blackpepper5g);
                    }
                };
                // Shares the completion test with the salt callback, so the pouring order does not
                // matter.
                pepper.GetComponent<PourTool>().onPourEnd = delegate
                {
                    m_isPourPepperFinish = true;
                    if (m_isPourSaltFinish && m_isPourPepperFinish)
                    {
                        StepEnd();
                    }
                };
                pepper.GetComponent<MySpriteDrag>().enabled = false;

                pepper.GetComponent<PourTool>().DoPourIngredient();
            }
        }
        /// <summary>
        /// Advances straight to step 4; the bowl contents reach that step through the lists filled
        /// during pouring.
        /// </summary>
        protected override void StepEnd()
        {
            goStep(4);
        }
    }
}
