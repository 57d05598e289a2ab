/*
 * Runs the step where salt, water and butter go into the bowl; each ingredient is dropped onto the
 * bowl and dispatched by object name from the bowl's hover event. Salt and water pour through
 * PourTool callbacks, while butter first jumps above the bowl and then needs four CrackButter
 * taps. Each path sets its own finish flag and calls StepEnd only when all three flags are set, so
 * the ingredients can be finished in any order. Water drop sizes and offsets are scaled by the
 * reference canvas so the drop reaches the bowl at different resolutions.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Module4_WafflesScene
{
    public class Step3 : StepBase
    {
        public CanvasScaler referenceCanvas;
        public GameObject bowl;
        public GameObject kettle;
        public GameObject butter;
        public GameObject salt;
        public GameObject plate;

        /// <summary>
        /// The salt's "shadow" child, faded out while the salt is dragged and back in when it
        /// tweens home.
        /// </summary>
        private GameObject m_saltshadow;

        /// <summary>
        /// Every tool that has a MySpriteDrag gets the shared drag handlers, and the move-in guide
        /// is tied to the salt. Salt must have a "shadow" child, and the bowl must have a
        /// PourLogic.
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
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_now_lets_add_30water_40butter, 1f, 0);
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(salt.transform.position, bowl.transform.position);
                };
                Movein(salt, 0.8f, 10f);
            }

            if (butter && butter.GetComponent<MySpriteDrag>())
            {
                butter.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                butter.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                butter.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                Movein(butter, 0.8f, 10f);
            }
            if (plate)
            {
                Movein(plate, 0.8f, 10f);
            }
            if (kettle && kettle.GetComponent<MySpriteDrag>())
            {
                kettle.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                kettle.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                kettle.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                Movein(kettle, 0.8f, 10f);
            }
            if (bowl)
            {
                bowl.GetComponent<PourLogic>().OnHoverEvent += OnBowlHover;
                // The butter jumps to this point 2 units above the bowl and 1 unit nearer the
                // camera on z, and it is cracked there.
                m_crackButterPos = bowl.transform.position + new Vector3(0, 2, -1f);
            }
            _nextButtonClick += nextButtonClick;
        }

        void Update()
        {
        }

        /// <summary>
        /// Adds the salt shadow fade on top of the base drag handling; other objects get only the
        /// base behaviour.
        /// </summary>
        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnBeginDragActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Salt":
                    ShadowFade(m_saltshadow, true);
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
            }
        }

        /// <summary>
        /// Each case is guarded by its own flag, so repeated hovers by the same object are ignored.
        /// </summary>
        void OnBowlHover(GameObject go)
        {
            switch (go.name)
            {
                case "Salt":
                    PourSalt();
                    break;
                case "Butter":
                    MoveButter();
                    break;
                case "Kettle":
                    PourWater();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Each Is flag blocks a second start and each Finish flag feeds the shared StepEnd check.
        /// For butter, Ready means it jumped, ButterCrack allows taps and IsCrack blocks taps
        /// during a crack animation.
        /// </summary>
        private bool m_isPourSalt;
        private bool m_isPourSaltFinish;
        private bool m_isPourWater;
        private bool m_isPourWaterFinish;
        private bool m_isButterReady;
        private bool m_isButterCrack;
        private bool m_isButterCrackFinish;
        private bool m_isCrack;
        void PourSalt()
        {
            if (m_isPourSalt)
            {
                return;
            }
            m_isPourSalt = true;

            salt.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            salt.GetComponent<SpriteRenderer>().sortingOrder = 200;
            GameObject go = null;
            salt.transform.DOKill();
            salt.GetComponent<MySpriteDrag>().SetDefaultRotation();
            salt.GetComponent<MySpriteDrag>().SetDefaultScale();
            // Without a PourTool the flag stays set but nothing pours, so salt could never finish.
            if (salt.GetComponent<PourTool>())
            {
                salt.GetComponent<PourTool>().onPouring = delegate ()
                {
                    AudioManager.Instance.PlayMusic(SoundConfig.Sound_salt_shaker, 1f, true);
                    salt.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                    salt.GetComponent<SpriteRenderer>().sortingOrder = 40;
                    // The salt particle is parented to the shaker at its "trigger" child so it
                    // moves with it.
                    go = Instantiate(Resources.Load("Prefab/PourSalt")) as GameObject;
                    go.transform.SetParent(salt.transform);
                    go.transform.localPosition = salt.transform.Find("trigger").transform.localPosition + new Vector3(0, 0, 0);
                    go.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
                    go.GetComponent<Particle2DSystem>().sortingOrder = 40;

                    string path = "1omellette_cut/make1/bowl_salt.png";
                    Vector2 delPos = Vector2.zero;
                    bowl.GetComponent<Container>().AddFood(path, null, true, false, 3f, delPos);
                };
                salt.GetComponent<PourTool>().onPourFinish = delegate ()
                {
                    salt.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                    salt.GetComponent<SpriteRenderer>().sortingOrder = 140;
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_salt_shaker);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_delicious, 1f, 0);
                    // Detaches and stops the particle so emitted grains stay, then destroys it
                    // after 5 seconds.
                    go.transform.SetParent(salt.transform.parent);
                    go.GetComponent<Particle2DSystem>().Stop(false);
                    if (go != null)
                    {
                        Destroy(go, 5f);
                    }
                    if (menuLayer)
                    {
                        menuLayer.MakeFinish(MenuLayer.salt10g);
                    }
                };
                // The step ends from here only if water and butter already finished; otherwise a
                // later finish ends it.
                salt.GetComponent<PourTool>().onPourEnd = delegate ()
                {
                    m_isPourSaltFinish = true;
                    if (m_isButterCrackFinish && m_isPourWaterFinish && m_isPourSaltFinish)
                    {
                        StepEnd();
                    }
                };
                // Dragging is disabled just before the pour, so the player cannot pull the shaker
                // away mid-animation.
                salt.GetComponent<MySpriteDrag>().enabled = false;

                salt.GetComponent<PourTool>().DoPourIngredient();
            }
        }

        /// <summary>
        /// Pours water from the kettle: it tilts the kettle, then grows a water-drop sprite from
        /// the spout into the bowl, and rotates it back afterwards.
        /// </summary>
        void PourWater()
        {
            if (m_isPourWater)
            {
                return;
            }
            m_isPourWater = true;

            kettle.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            kettle.GetComponent<SpriteRenderer>().sortingOrder = 200;
            Vector3 startPos = new Vector3();
            Vector3 endPos = new Vector3();
            Vector3 dropOffset = new Vector3();
            GameObject go = null;
            if (kettle.GetComponent<PourTool>())
            {
                kettle.GetComponent<PourTool>().onPouring = delegate ()
                {
                    // Tilts the kettle 90 degrees clockwise and swaps its sprite, and
                    // onPourFinishRotate undoes both.
                    kettle.transform.Rotate(Vector3.forward, -90f);
                    kettle.GetComponent<DynamicAsset>().url = "4Waffles_cut/2-4/water1.png";

                    kettle.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                    kettle.GetComponent<SpriteRenderer>().sortingOrder = 40;
                    Sequence s = DOTween.Sequence();
                    s.AppendCallback(delegate ()
                    {
                        go = Instantiate(Resources.Load("Prefab/waterdrop")) as GameObject;
                        go.transform.SetParent(kettle.transform);
                        go.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                        // The drop starts flat (y scale 0) at the spout so it can grow downward.
                        go.transform.localScale = new Vector3(1f, 0f, 1f);
                        go.transform.position = kettle.transform.Find("trigger").transform.position + new Vector3(0, 0, 0);
                        dropOffset = bowl.transform.position - kettle.transform.Find("trigger").transform.position;
                        startPos = go.transform.position;
                        // With a canvas localScale.y of 0.01 the divisor is 1, so the drop moves
                        // 1.15 units down.
                        endPos = startPos + new Vector3(0, -1.15f / (referenceCanvas.transform.localScale.y * 100), 0);
                        Debug.Log("startPos      " + startPos + "     endPos      " + endPos);
                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_pouring_juice, 1f, true);
                        go.GetComponent<AnimationHelp>().PlayAnimation();

                        Sequence ss = DOTween.Sequence();
                        ss.Append(go.transform.DOMoveY(endPos.y, 1f));
                        // The y scale follows screen height against the reference resolution. For
                        // example, a 1920-high rect with reference 1920 and scale 0.01 gives 1.4 ×
                        // 1 / 1 = 1.4.
                        ss.Join(go.transform.DOScale(new Vector3(1.2f, 1.4f * (referenceCanvas.GetComponent<RectTransform>().rect.height / referenceCanvas.referenceResolution.y) / (referenceCanvas.transform.localScale.y * 100), 1f), 1f));

                        ss.AppendCallback(delegate ()
                        {
                            // Runs after the 1-second grow, so the water texture appears in the
                            // bowl only once the drop reaches it. Its y offset is -0.4 times the
                            // same height ratio.
                            bowl.GetComponent<Container>().AddFood("4Waffles_cut/2-4/water_pot.png", null, true, false, 2.5f, new Vector2(0, -0.4f * (referenceCanvas.GetComponent<RectTransform>().rect.height / referenceCanvas.referenceResolution.y)));
                        });
                    });
                };
                // Detaches the drop from the kettle, stops its animation and marks water300ml in
                // the menu.
                kettle.GetComponent<PourTool>().onPourFinish = delegate ()
                {
                    go.transform.SetParent(kettle.transform.parent);
                    go.GetComponent<AnimationHelp>().StopAnimation();
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pouring_juice);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_nice, 1f, 0);
                    if (menuLayer)
                    {
                        menuLayer.MakeFinish(MenuLayer.water300ml);
                    }
                    Sequence s = DOTween.Sequence();
                    // Moves the drop a further 1.2 / (localScale.y × 100) down while flattening it
                    // to zero height over 0.5 s, so it looks like the stream draining into the
                    // bowl.
                    s.Append(go.transform.DOMove(endPos + new Vector3(0, -1.2f / (referenceCanvas.transform.localScale.y * 100), 0), 0.5f));
                    s.Join(go.transform.DOScale(new Vector3(1f, 0f, 1f), 0.5f));
                };
                kettle.GetComponent<PourTool>().onPourFinishRotate = delegate ()
                {
                    kettle.transform.Rotate(Vector3.forward, 90f);
                    kettle.GetComponent<DynamicAsset>().url = "4Waffles_cut/2-4/water0.png";
                };
                // Same three-flag check as salt and butter; whichever finishes last ends the step.
                kettle.GetComponent<PourTool>().onPourEnd = delegate ()
                {
                    m_isPourWaterFinish = true;
                    if (m_isButterCrackFinish && m_isPourWaterFinish && m_isPourSaltFinish)
                    {
                        StepEnd();
                    }
                };
                kettle.transform.DOKill();
                kettle.GetComponent<MySpriteDrag>().SetDefaultRotation();
                kettle.GetComponent<MySpriteDrag>().SetDefaultScale();
                kettle.GetComponent<MySpriteDrag>().enabled = false;
                kettle.GetComponent<PourTool>().DoPourIngredient();
            }
        }

        Vector3 m_crackButterPos = Vector3.zero;
        /// <summary>
        /// Only parks the butter above the bowl. Cracking is unlocked when the jump completes, so
        /// taps during the 0.5-second jump are ignored.
        /// </summary>
        void MoveButter()
        {
            if (m_isButterReady)
            {
                return;
            }
            m_isButterReady = true;
            if (butter && butter.GetComponent<MySpriteDrag>())
            {
                butter.GetComponent<MySpriteDrag>().releaseAutoBack = false;
                butter.transform.DOKill();
                butter.GetComponent<MySpriteDrag>().SetDefaultRotation();
                butter.GetComponent<MySpriteDrag>().SetDefaultScale();
                butter.GetComponent<MySpriteDrag>().enabled = false;

                Sequence s = DOTween.Sequence();
                // A single jump of power 1 over 0.5 s to the crack position set in Start.
                s.Append(butter.transform.DOJump(m_crackButterPos, 1, 1, 0.5f));
                s.AppendCallback(delegate ()
                {
                    m_isButterCrack = true;
                });
            }
        }

        int ButterCount;
        /// <summary>
        /// Entry point for a butter tap. Each accepted tap cuts one piece, and the fourth one
        /// finishes the butter.
        /// </summary>
        public void CrackButter()
        {
            // Requires the butter to have landed, and m_isCrack blocks taps until the 1-second
            // interval of the current crack ends.
            if (!m_isButterCrack)
            {
                return;
            }
            if (m_isCrack)
            {
                return;
            }
            m_isButterCrack = true;
            m_isCrack = true;


            ButterCount++;
            Debug.Log("ButterCount         " + ButterCount);
            Sequence s = DOTween.Sequence();
            // The butter sprite shows one piece ahead of the bowl. On the first tap, ButterCount 1
            // sets butter2.png and adds bowl_butter1.png.
            string path = "4Waffles_cut/2-4/butter" + (ButterCount + 1) + ".png";
            string path1 = "4Waffles_cut/2-4/bowl_butter" + ButterCount + ".png";
            s.AppendCallback(
               () =>
               {
                   AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1f, 0);
                   AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit, 1f, 0);
                   butter.GetComponent<DynamicAsset>().url = path;
                   // Only taps 1 to 3 add bowl textures. On tap 4 the sprite becomes butter5.png
                   // and nothing is added.
                   if (ButterCount < 4)
                   {
                       bowl.GetComponent<Container>().AddFood(path1, null, true, false, 0.5f);
                   }
               });
            s.AppendInterval(1f);

            s.AppendCallback(
                 () =>
                 {
                     // On the fourth tap the butter is removed, the plate moves out, butter40g is
                     // marked and the three-flag check may end the step.
                     if (ButterCount >= 4)
                     {
                         AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_talented, 1f, 0);
                         butter.SetActive(false);
                         Destroy(butter);
                         if (plate)
                         {
                             Moveout(plate, 0.8f, false);
                         }

                         m_isButterCrackFinish = true;
                         if (menuLayer)
                         {
                             menuLayer.MakeFinish(MenuLayer.butter40g);
                         }
                         if (m_isButterCrackFinish && m_isPourWaterFinish && m_isPourSaltFinish)
                         {
                             StepEnd();
                         }
                     }
                     else
                     {
                         // Taps 1 to 3 end here, re-opening CrackButter for the next piece.
                         m_isCrack = false;
                     }
                 });
        }

        protected override void StepEnd()
        {
            base.StepEnd();
        }
        /// <summary>
        /// Hooked to the base next-button action in Start, and jumps to step 4.
        /// </summary>
        void nextButtonClick()
        {
            goStep(4);
        }
    }
}
