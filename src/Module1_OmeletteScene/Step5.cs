/*
 * Runs a step in which olive oil and butter go into the pot, two tasks that can be finished in
 * either order. Start slides in the olive bottle, its shadow, the butter and the plate, and routes
 * the pot's hover event to OnPotHover, which starts PourOlive or MoveButter by object name. The
 * oil path runs through PourTool callbacks that animate a falling drop and stack pan oil images.
 * The butter path jumps the butter above the pot, after which each CrackButter call adds one
 * butter layer, up to four. Each path sets its own finished flag, and whichever finishes second
 * calls StepEnd, which moves to step 6. Both paths also add their final image to Step6's pot.
 */
using UnityEngine;
using DG.Tweening;

namespace Module1_OmeletteScene
{
    #region 第五步添加橄榄油和奶油
    public class Step5 : StepBase
    {
        /// <summary>
        /// Canvas scaler whose scale and rect size turn the drop's fall distance and stretch into
        /// world units.
        /// </summary>
        public UnityEngine.UI.CanvasScaler referenceCanvas;
        public GameObject pot;
        public GameObject butter;
        public GameObject olive;
        public GameObject plate;
        public GameObject m_oliveshadow;


        /// <summary>
        /// Stops PourOlive from running twice; the next field is set only when PourTool reports the
        /// pour has ended.
        /// </summary>
        private bool m_isPourOlive;
        private bool m_isPourOliveFinish;

        /// <summary>
        /// Set on the first butter hover so the butter jumps to the pot only once.
        /// </summary>
        private bool m_isButterReady;
        
        /// <summary>
        /// Opens CrackButter once the butter has landed above the pot.
        /// </summary>
        private bool m_isButterCrack;

        private bool m_isButterCrackFinish;

        /// <summary>
        /// Blocks CrackButter while one crack's 1 s sequence is still running.
        /// </summary>
        private bool m_isCrack;

        /// <summary>
        /// Number of cracks done; the fourth finishes the butter task.
        /// </summary>
        private int ButterCount;

        private Vector3 m_crackButterPos = Vector3.zero;

        void Start()
        {
            if (olive && olive.GetComponent<MySpriteDrag>())
            {
                olive.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                olive.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                olive.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                Movein(olive, 0.8f, 10);
                Movein(m_oliveshadow,0.8f,10);
            }
            if (butter && butter.GetComponent<MySpriteDrag>())
            {
                butter.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                butter.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                butter.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                // The guide hint from butter to pot is stored before the butter's Movein starts.
                _moveinEndAction=delegate () {
					GuideManager.Instance.ShowGuideMove(butter.transform.position, pot.transform.position, true, 0);
				};
                Movein(butter, 0.8f, 10);
            }
            if (plate)
            {
                Movein(plate, 0.8f, 10);
            }


            if (pot)
            {
                pot.GetComponent<PourLogic>().OnHoverEvent += OnPotHover;

                // The butter jumps to 2 units above the pot and 1 unit lower in z.
                m_crackButterPos = pot.transform.position + new Vector3(0, 2, -1);
            }
        }

        void Update()
        {

        }

        /// <summary>
        /// Begin and tween-back events fade the olive bottle's separate shadow object in and out;
        /// the butter has no shadow here.
        /// </summary>
        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnBeginDragActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name)
            {
                case "Olive":
                    ShadowFade(m_oliveshadow,true);
                    break;
            }
        }
        protected override void OnTweenBackActionFood(MySpriteDrag spriteDrag)
        {
            base.OnTweenBackActionFood(spriteDrag);
            switch (spriteDrag.gameObject.name)
            {
                case "Olive":
                    ShadowFade(m_oliveshadow,false);
                    break;
            }
        }

        void OnPotHover(GameObject go)
        {
            switch (go.name)
            {
                case "Olive":
                    PourOlive();
                    break;
                case "Butter":
                    MoveButter();
                    break;
                default:
                    break;
            }
        }

        void PourOlive()
        {

            // Hover events can repeat while the bottle stays over the pot, so only the first one
            // starts the pour.
            if (m_isPourOlive)
            {
                return;
            }
            m_isPourOlive = true;
            // Stops the bottle from returning when released and draws it above other sprites
            // during the pour.
            olive.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            olive.GetComponent<SpriteRenderer>().sortingOrder = 200;

            // These locals are captured by the PourTool callbacks. drop, startPos and endPos are
            // set inside onPouring and then read by onPourFinish, so that callback depends on
            // onPouring's last step having run.
            Vector3 startPos = new Vector3();
            Vector3 endPos = new Vector3();


            Vector3 dropOffset = new Vector3();

            
            GameObject drop = null;
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_great_choice);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
            if (olive.GetComponent<PourTool>())
            {
                // onPouring: fade the bottle out, swap in the tilted bottle sprite turned −85°
                // about z, fade it back in, then spawn the oil stream and fill the pan.
                olive.GetComponent<PourTool>().onPouring = delegate ()
                {
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_lets_add_50olive_oil);
                    olive.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                    olive.GetComponent<SpriteRenderer>().sortingOrder = 40;
                    Sequence sequence = DOTween.Sequence();
                    sequence.Append(olive.GetComponent<SpriteRenderer>().DOFade(0, 0.5f)).AppendCallback(delegate
                    {
                        olive.GetComponent<DynamicAsset>().url = "1omellette_cut/make2/olive1.png";
                        olive.transform.Rotate(new Vector3(0, 0, 1), -85);
                    }).Append(olive.GetComponent<SpriteRenderer>().DOFade(1, 0.5f)).AppendCallback(delegate
                    {
                        // The oil stream prefab is parented to the bottle with zero y scale, so it
                        // starts collapsed and grows in the sequence below.
                        drop = Instantiate(Resources.Load("Prefab/oildrop")) as GameObject;

                        drop.transform.SetParent(olive.transform);
                        drop.transform.localScale = new Vector3(1, 0, 1);
                        drop.transform.localPosition = olive.transform.Find("trigger").transform.localPosition + new Vector3(1.15f, -0.05f, 0);

                        Debug.Log("referenceCanvas.GetComponent<RectTransform>().rect.width======="+ referenceCanvas.GetComponent<RectTransform>().rect.width);
                        Debug.Log("referenceCanvas.referenceResolution.x=======" + referenceCanvas.referenceResolution.x);
                        Debug.Log("olive.transform.Find (\"trigger\").transform.position========" + olive.transform.Find("trigger").transform.position);

                        dropOffset = pot.transform.position - olive.transform.Find("trigger").transform.position;

                        startPos = drop.transform.position;

                        // The drop falls 0.7 / (canvas scale y × 100) world units; with a canvas y
                        // scale of 0.01 that is 0.7 units.
                        endPos = startPos + new Vector3(0, - 0.7f / (referenceCanvas.transform.localScale.y * 100), 0);

                        Debug.Log("startPos      " + startPos + "     endPos      " + endPos);

                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_pouring_sauce);
                        drop.GetComponent<AnimationHelp>().PlayAnimation();
                        Sequence sequence2 = DOTween.Sequence();
                        sequence2.Append(drop.transform.DOMoveY(endPos.y, 1f));
						// The stream stretches to a y scale of 2.3 × (canvas height / reference
						// height) / (canvas scale y × 100). For a 1920 canvas, a 1920 reference
						// and scale 0.01 that is 2.3.
						sequence2.Join(drop.transform.DOScale(new Vector3(1, 2.3f * (referenceCanvas.GetComponent<RectTransform>().rect.height/ referenceCanvas.referenceResolution.y) / (referenceCanvas.transform.localScale.y * 100), 1), 1));
                        sequence2.AppendCallback(delegate
                        {
                            // After the 1 s fall, pan oil images 1 to 4 are added 0.5 s apart,
                            // with PourFood run on the pot before each image after the first.
                            pot.GetComponent<Container>().AddFood("1omellette_cut/make2/pan_oil1.png", null, true, false, 0.5f);
                        });
                        sequence2.AppendInterval(0.5f);
                        sequence2.AppendCallback(delegate
                        {
                            pot.GetComponent<Container>().PourFood(true, 0.5f, 0, true);
                            pot.GetComponent<Container>().AddFood("1omellette_cut/make2/pan_oil2.png", null, true, false, 0.2f);

                        });
                        sequence2.AppendInterval(0.5f);
                        sequence2.AppendCallback(delegate
                        {
                            pot.GetComponent<Container>().PourFood(true, 0.5f, 0, true);
                            pot.GetComponent<Container>().AddFood("1omellette_cut/make2/pan_oil3.png", null, true, false, 0.2f);

                        });
                        sequence2.AppendInterval(0.5f);
                        sequence2.AppendCallback(delegate
                        {
                            pot.GetComponent<Container>().PourFood(true, 0.5f, 0, true);
                            pot.GetComponent<Container>().AddFood("1omellette_cut/make2/pan_oil4.png", null, true, false, 0.2f);

                            // Step6 is looked up as a sibling under this step's parent. Its pot
                            // gets the last oil image and a zero offset added to its texture
                            // lists, so the next step starts with oil in the pan.
                            Transform pot1 = transform.parent.Find("Step6").Find("Pot");
                            pot1.GetComponent<Container>().m_foodTextureArr.Add("1omellette_cut/make2/pan_oil4.png");
                            pot1.GetComponent<Container>().m_foodTexturePos.Add(Vector2.zero);

                        });
                    });
                };
                // onPourFinish: the stream is moved onto the bottle's parent so it no longer
                // follows the bottle, its animation and the pour sound stop, and the oil item is
                // marked done in the menu.
                olive.GetComponent<PourTool>().onPourFinish = delegate()
                {
                    drop.transform.SetParent(olive.transform.parent);
                    drop.GetComponent<AnimationHelp>().StopAnimation(true);
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pouring_sauce);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_nice);
                    if (menuLayer)
                    {
                        menuLayer.MakeFinish(MenuLayer.oliveoil30ml);
                    }
                    Sequence sequence = DOTween.Sequence();
                    // The stream falls a further 2 / (canvas scale y × 100) units while its y
                    // scale shrinks to 0 over 0.5 s.
                    sequence.Append(drop.transform.DOMove(endPos + new Vector3(0 ,-2 / (referenceCanvas.transform.localScale.y*100), 0), 0.5f));
                    sequence.Join(drop.transform.DOScale(new Vector3(1, 0, 1), 0.5f));
                };
                // Only the end of the pour counts the oil task as done; StepEnd runs here if the
                // butter task already finished.
                olive.GetComponent<PourTool>().onPourEnd = delegate ()
                {
                    m_isPourOliveFinish = true;
                    if (m_isButterCrackFinish && m_isPourOliveFinish)
                    {
                        StepEnd();
                    }
                };
                // Stops the bottle's running tweens, resets its pose and turns off dragging before
                // PourTool starts the pour.
                olive.transform.DOKill();
                olive.GetComponent<MySpriteDrag>().SetDefaultRotation();
                olive.GetComponent<MySpriteDrag>().SetDefaultScale();
                olive.GetComponent<MySpriteDrag>().enabled = false;
                olive.GetComponent<PourTool>().DoPourIngredient();
            }


            
        }

        /// <summary>
        /// Takes the butter out of dragging and resets its pose. It then jumps once, with height 1,
        /// to m_crackButterPos in 0.5 s, and opens cracking when it lands.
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
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_great_choice);
                butter.transform.DOKill();
                butter.GetComponent<MySpriteDrag>().SetDefaultRotation();
                butter.GetComponent<MySpriteDrag>().SetDefaultScale();
                butter.GetComponent<MySpriteDrag>().enabled = false;
                Sequence sequence = DOTween.Sequence();
                sequence.Append(butter.transform.DOJump(m_crackButterPos, 1, 1, 0.5f)).AppendCallback(delegate {
                    m_isButterCrack = true;
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Vo_lets_add_50butter);
                });
            }
        }

        /// <summary>
        /// Each accepted call adds one butter layer to the pot. Calls are ignored before the butter
        /// has landed and while the previous crack's 1 s sequence is running, so four calls at
        /// least a second apart are needed.
        /// </summary>
        public void CrackButter()
        {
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
            Sequence sequence = DOTween.Sequence();
            // Example: the first crack makes ButterCount 1, shows butter2.png on the butter and
            // adds bowl_butter1.png to the pot.
            string sSpriteStr = "4Waffles_cut/2-4/butter" + (ButterCount + 1) + ".png";
            string bfoodSpriteStr = "4Waffles_cut/2-4/bowl_butter" + ButterCount + ".png";
            sequence.AppendCallback(delegate
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);
                butter.GetComponent<DynamicAsset>().url = sSpriteStr;
                pot.GetComponent<Container>().AddFood(bfoodSpriteStr, null, true, false, 0.5f);
                // Only the fourth pot layer is added to Step6's pot.
                if (ButterCount == 4)
                {
                    Transform pot1 = transform.parent.Find("Step6").Find("Pot");
                    pot1.GetComponent<Container>().m_foodTextureArr.Add(bfoodSpriteStr);
                    pot1.GetComponent<Container>().m_foodTexturePos.Add(Vector2.zero);
                }
            }).AppendInterval(1f).AppendCallback(delegate
            {
                // After four cracks, the pot keeps only its last layer, the butter is removed, the
                // plate leaves and the butter task is done. StepEnd runs if the oil has also
                // finished.
                if (ButterCount >= 4)
                {
                    pot.GetComponent<Container>().PourFoodExceptLastLayer(true, 1f);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_Em_I_konw_what_I_want);
                    butter.SetActive(false);
                    Destroy(butter);
                    if (plate)
                    {
                        Moveout(plate,0.8f,true,-10);
                    }
                    m_isButterCrackFinish = true;
                    if (menuLayer)
                    {
                        menuLayer.MakeFinish(MenuLayer.butter20g);
                    }
                    if (m_isButterCrackFinish && m_isPourOliveFinish)
                    {
                        StepEnd();
                    }
                }
                else
                {
                    // Fewer than four cracks: release the lock so the next call is accepted.
                    m_isCrack = false;
                }
            });
        }

        /// <summary>
        /// Both finish paths come here, and step 6 starts.
        /// </summary>
        protected override void StepEnd()
        {
            goStep(6);
        }
    }
    #endregion
}
