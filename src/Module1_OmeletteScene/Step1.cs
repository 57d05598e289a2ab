/*
 * Runs the egg-cracking stage of the omelette. Three draggable eggs and their shadows slide in,
 * and dragging an egg over the bowl makes it jump to a crack point above the bowl; a public
 * CrackEggN call then plays that egg's crack animation. Shared flags pace the flow: m_isEggReady
 * lets only one egg travel at a time, each m_isCrackN marks an egg that has landed, and m_isCrack
 * blocks a second crack while one is running. Each finished crack adds an egg image to this bowl,
 * copies the same image and position into Step2's bowl, and slides the egg off and destroys it.
 * When a crack ends with all three landing flags set, the egg menu item is marked finished and
 * play moves to step 2.
 */
using DG.Tweening;
using Module1_OmeletteScene;
using UnityEngine;

namespace Module1_OmeletteScene
{
    public class Step1 : StepBase
    {
        public GameObject spotLight;

        public GameObject bg;

        public GameObject bowl;
        public GameObject egg1;
        public GameObject egg2;
        public GameObject egg3;

        public GameObject m_shadow1;
        public GameObject m_shadow2;
        public GameObject m_shadow3;

        /// <summary>
        /// Set as soon as an egg starts toward the bowl, and cleared only at the end of that egg's
        /// crack sequence, so bowl hovers by other eggs are ignored in between.
        /// </summary>
        private bool m_isEggReady = false;

        /// <summary>
        /// Each flag is set when its egg's jump lands, and CrackEggN returns early until then;
        /// nothing in this class sets them back to false.
        /// </summary>
        private bool m_isCrack1 = false;
        private bool m_isCrack2 = false;
        private bool m_isCrack3 = false;

        /// <summary>
        /// Stays true from the start of a crack until its egg has slid off and been destroyed.
        /// </summary>
        private bool m_isCrack = false;

        /// <summary>
        /// Set together with the step change once all three eggs are done.
        /// </summary>
        private bool m_isCrackFinish = false;

        /// <summary>
        /// Computed in Start from the bowl position; every egg jumps to this same point.
        /// </summary>
        private Vector3 m_crackEggPos = Vector3.zero;

        private string m_EggAnimationPath = "1omellette_cut/make1/egg";

        /// <summary>
        /// Selects the bowl image offset: the first egg sits at (0, -0.8), the second at (-0.2,
        /// -0.8) and the third at (0, -0.5).
        /// </summary>
        private int EggsCount = 0;// record crack egg count

        //--------------------------------------------------
        // INIT
        //--------------------------------------------------
        private void Start()
        {
            bg.GetComponent<DynamicAsset>().url = "bg_display/bg1.png";

            if (spotLight)
            {
                spotLight.SetActive(true);
            }

            // register drag callback
            if (egg1)
            {
                // Each egg that is assigned must carry a MySpriteDrag, since GetComponent's result
                // is used here without a check; all three eggs share the same three handlers,
                // which tell them apart by object name.
                egg1.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                egg1.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                egg1.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
            }

            if (egg2)
            {
                egg2.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                egg2.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                egg2.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
            }

            if (egg3)
            {
                egg3.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                egg3.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                egg3.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
            }

            // register go to bowl event
            bowl.GetComponent<PourLogic>().OnHoverEvent += OnBowlHover;

            // calculate crack egg position
            m_crackEggPos = bowl.transform.position + new Vector3(0, 1.2f, -1.0f);

            // animate all
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
            // Two sound calls run together here: the slide sound and the three-eggs voice line.
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_first_3eggs);
            
            // Each shadow gets the same Movein arguments as its egg, so both arrive together.
            Movein(egg1, 0.8f, 10, Vector3.zero);
            Movein(m_shadow1, 0.8f, 10, Vector3.zero);

            Movein(egg2, 0.8f, 10, Vector3.zero);
            Movein(m_shadow2, 0.8f, 10, Vector3.zero);
            // This action draws a drag hint from the first egg's position to the bowl; it is
            // assigned before egg3's Movein calls.
            _moveinEndAction = () =>
            {
                GuideManager.Instance.ShowGuideMove(egg1.transform.position, bowl.transform.position);
            };
            
            Movein(egg3, 0.8f, 10, Vector3.zero);
            Movein(m_shadow3, 0.8f, 10, Vector3.zero);

            // show bowl
            bowl.SetActive(true);
        }

        private void Update()
        {

        }

        //--------------------------------------------------
        // drag callback
        //--------------------------------------------------
        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnBeginDragActionFood(spriteDrag);

            // Matches on the exact object names "Egg1" to "Egg3"; any other name only gets the
            // base handling.
            switch (spriteDrag.gameObject.name)
            {
                case "Egg1":
                    // The matching shadow gets ShadowFade with true when a drag begins, and with
                    // false when the egg tweens back in OnTweenBackActionFood.
                    ShadowFade(m_shadow1, true);
                    break;
                case "Egg2":
                    ShadowFade(m_shadow2, true);
                    break;
                case "Egg3":
                    ShadowFade(m_shadow3, true);
                    break;
            }
        }

        protected override void OnTweenBackActionFood(MySpriteDrag spriteDrag)
        {
            base.OnTweenBackActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Egg1":
                    ShadowFade(m_shadow1, false);
                    break;
                case "Egg2":
                    ShadowFade(m_shadow2, false);
                    break;
                case "Egg3":
                    ShadowFade(m_shadow3, false);
                    break;
            }
        }


        //--------------------------------------------------
        // go to bowl callback
        //--------------------------------------------------
        private void OnBowlHover(GameObject go)
        {
            // Only objects named "Egg1" to "Egg3" start a move; anything else hovering over the
            // bowl is ignored.
            switch (go.name)
            {
                case "Egg1":
                    MoveEgg1();
                    break;
                case "Egg2":
                    MoveEgg2();
                    break;
                case "Egg3":
                    MoveEgg3();
                    break;
            }
        }

        //--------------------------------------------------
        // private method
        //--------------------------------------------------
        private void MoveEgg1()
        {
            // While another egg is on its way or being cracked, this hover is dropped and the
            // dragged egg is left to MySpriteDrag.
            if (m_isEggReady) return;

            // The flag is set before the component check, so it is already true even if this egg
            // has no MySpriteDrag.
            m_isEggReady = true;

            if (egg1 && egg1.GetComponent<MySpriteDrag>())
            {
                // prevent auto back
                egg1.GetComponent<MySpriteDrag>().releaseAutoBack = false;

                // stop tweener
                egg1.transform.DOKill();

                // reset rotation and scale
                egg1.GetComponent<MySpriteDrag>().SetDefaultRotation();
                // DOKill has already stopped any tween on the egg's transform, so no drag or
                // return tween runs against the jump below.
                egg1.GetComponent<MySpriteDrag>().SetDefaultScale();

                // disable
                egg1.GetComponent<MySpriteDrag>().enabled = false;

                Sequence s = DOTween.Sequence();
                // One jump of height 1.0 over 0.5 seconds to the crack point; the callback then
                // sets the landing flag that CrackEgg1 requires.
                s.Append(egg1.transform.DOJump(m_crackEggPos, 1.0f, 1, 0.5f)).AppendCallback(() =>
                {
                    // set flag
                    m_isCrack1 = true;
                });
            }
        }

        /// <summary>
        /// Same as MoveEgg1 for egg2, using the shared m_isEggReady guard.
        /// </summary>
        private void MoveEgg2()
        {
            if (m_isEggReady) return;

            m_isEggReady = true;

            if (egg2 && egg2.GetComponent<MySpriteDrag>())
            {
                // prevent auto back
                egg2.GetComponent<MySpriteDrag>().releaseAutoBack = false;

                // stop tweener
                egg2.transform.DOKill();

                // reset rotation and scale
                egg2.GetComponent<MySpriteDrag>().SetDefaultRotation();
                egg2.GetComponent<MySpriteDrag>().SetDefaultScale();

                // disable
                egg2.GetComponent<MySpriteDrag>().enabled = false;

                Sequence s = DOTween.Sequence();
                // On landing it sets m_isCrack2, which CrackEgg2 requires before it acts.
                s.Append(egg2.transform.DOJump(m_crackEggPos, 1.0f, 1, 0.5f)).AppendCallback(() =>
                {
                    // set flag
                    m_isCrack2 = true;
                });
            }
        }

        /// <summary>
        /// Same as MoveEgg1 for egg3.
        /// </summary>
        private void MoveEgg3()
        {
            if (m_isEggReady) return;

            m_isEggReady = true;

            if (egg3 && egg3.GetComponent<MySpriteDrag>())
            {
                // prevent auto back
                egg3.GetComponent<MySpriteDrag>().releaseAutoBack = false;

                // stop tweener
                egg3.transform.DOKill();

                // reset rotation and scale
                egg3.GetComponent<MySpriteDrag>().SetDefaultRotation();
                egg3.GetComponent<MySpriteDrag>().SetDefaultScale();

                // disable
                egg3.GetComponent<MySpriteDrag>().enabled = false;

                Sequence s = DOTween.Sequence();
                // On landing it sets m_isCrack3, which CrackEgg3 requires before it acts.
                s.Append(egg3.transform.DOJump(m_crackEggPos, 1.0f, 1, 0.5f)).AppendCallback(() =>
                {
                    // set flag
                    m_isCrack3 = true;
                });
            }
        }

        //--------------------------------------------------
        // public methods
        //--------------------------------------------------
        public void CrackEgg1()
        {
            // Does nothing until egg1 has landed at the crack point.
            if (!m_isCrack1) return;

            // prevent multi crack
            if (m_isCrack) return;
            m_isCrack = true;

            // Without an AnimationHelp, m_isCrack stays true and is not cleared here.
            if (egg1.GetComponent<AnimationHelp>())
            {
                // crack
                var ah = egg1.GetComponent<AnimationHelp>();

                // animation from 1-3
                ah.SetAnimationList(m_EggAnimationPath, 1, 3, true);
                // Runs when the crack animation ends; EggsCount goes up once per finished crack,
                // whichever egg it was.
                ah.finishCallback = () =>
                {
                    EggsCount++;

                    string foodName = "1omellette_cut/make1/bowl_egg.png";
                    Vector2 pos = new Vector2(0, -0.8f);

                    // On the second finished crack pos becomes (-0.2, -0.8), and on the third (0,
                    // -0.5); the first stays at (0, -0.8).
                    if (EggsCount == 2)
                    {
                        pos += new Vector2(-0.2f, 0f);
                    }

                    if (EggsCount == 3)
                    {
                        pos += new Vector2(0, 0.3f);
                    }

                    // add food to bowl
                    bowl.GetComponent<Container>().AddFood(foodName, null, false, false, 1.2f, pos);

                    // add answer to step2
                    var answerStep2 = transform.parent.Find("Step2").Find("Bowl");
                    // Step1's parent needs a child "Step2" that holds "Bowl". Both lists grow by
                    // one entry per crack, so the same index pairs an image with its position.
                    answerStep2.GetComponent<Container>().m_foodTextureArr.Add(foodName);
                    answerStep2.GetComponent<Container>().m_foodTexturePos.Add(pos);

                    Sequence mySequence = DOTween.Sequence();
                    // After a 1.5 second pause the egg slides 10 units right over 0.8 seconds with
                    // an InOutBack ease, is destroyed, and only then are the flags reset.
                    mySequence
                        .AppendInterval(1.5f)
                            .Append(egg1.transform.DOMoveX(egg1.transform.position.x + 10, 0.8f).SetEase(Ease.InOutBack))
                            .AppendCallback(() =>
                            {
                                Destroy(egg1);

                            })
                            .AppendCallback(()=>
                            {
                                m_isCrack1 = true;
                                // Clearing m_isCrack and m_isEggReady lets the next egg travel to
                                // the bowl and be cracked.
                                m_isCrack = false;
                                m_isEggReady = false;


                                // Only one egg can be in flight or cracking at a time, so all
                                // three landing flags are true only when the third crack ends.
                                if (m_isCrack1 && m_isCrack2 && m_isCrack3)
                                {
                                    m_isCrackFinish = true;

                                    if (menuLayer)
                                    {
                                        menuLayer.MakeFinish(MenuLayer.eggx3);
                                    }

                                    // Moves on only after the egg menu item has been marked
                                    // finished.
                                    goStep(2);
                                }
                                else
                                {
                                    // After the first or second egg, a praise sound plays instead.
                                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Great1_3());
                                }
                            });
                };

                // The break sound starts at the same moment as the crack animation.
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_egg_break);

                // play
                ah.PlayAnimation();
            }
        }

        /// <summary>
        /// Same as CrackEgg1 for egg2: it needs m_isCrack2, shares the m_isCrack guard and the
        /// EggsCount offsets, and copies into the same Step2 bowl.
        /// </summary>
        public void CrackEgg2()
        {
            if (!m_isCrack2) return;

            // prevent multi crack
            if (m_isCrack) return;
            m_isCrack = true;

            if (egg2.GetComponent<AnimationHelp>())
            {
                // crack
                var ah = egg2.GetComponent<AnimationHelp>();

                // animation from 1-3
                ah.SetAnimationList(m_EggAnimationPath, 1, 3, true);
                ah.finishCallback = () =>
                {
                    EggsCount++;

                    string foodName = "1omellette_cut/make1/bowl_egg.png";
                    Vector2 pos = new Vector2(0, -0.8f);

                    // The offset depends on how many cracks have finished overall, not on which
                    // egg this is.
                    if (EggsCount == 2)
                    {
                        pos += new Vector2(-0.2f, 0f);
                    }

                    if (EggsCount == 3)
                    {
                        pos += new Vector2(0, 0.3f);
                    }

                    // add food to bowl
                    bowl.GetComponent<Container>().AddFood(foodName, null, false, false, 1.2f, pos);

                    // add answer to step2
                    var answerStep2 = transform.parent.Find("Step2").Find("Bowl");
                    answerStep2.GetComponent<Container>().m_foodTextureArr.Add(foodName);
                    answerStep2.GetComponent<Container>().m_foodTexturePos.Add(pos);

                    Sequence mySequence = DOTween.Sequence();
                    mySequence.AppendInterval(1.5f)
                            .Append(egg2.transform.DOMoveX(egg2.transform.position.x + 10, 0.8f).SetEase(Ease.InOutBack))
                            .AppendCallback(() =>
                            {
                                // Destroyed before the flags are reset, so a finishing check never
                                // runs while egg2 is still shown.
                                Destroy(egg2);

                            })
                            .AppendCallback(() =>
                            {
                                m_isCrack2 = true;
                                m_isCrack = false;
                                m_isEggReady = false;

                                // The same three-flag check as in CrackEgg1, so whichever egg
                                // comes last triggers the finish.
                                if (m_isCrack1 && m_isCrack2 && m_isCrack3)
                                {
                                    m_isCrackFinish = true;

                                    if (menuLayer)
                                    {
                                        menuLayer.MakeFinish(MenuLayer.eggx3);
                                    }

                                    goStep(2);
                                }
                                else
                                {
                                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Great1_3());
                                }
                            });
                };

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_egg_break);

                // play
                ah.PlayAnimation();
            }
        }

        /// <summary>
        /// Same as CrackEgg1 for egg3, gated by m_isCrack3.
        /// </summary>
        public void CrackEgg3()
        {
            if (!m_isCrack3) return;

            // prevent multi crack
            if (m_isCrack) return;
            m_isCrack = true;

            if (egg3.GetComponent<AnimationHelp>())
            {
                // crack
                var ah = egg3.GetComponent<AnimationHelp>();

                // animation from 1-3
                ah.SetAnimationList(m_EggAnimationPath, 1, 3, true);
                ah.finishCallback = () =>
                {
                    EggsCount++;

                    string foodName = "1omellette_cut/make1/bowl_egg.png";
                    Vector2 pos = new Vector2(0, -0.8f);

                    // Shares EggsCount with the other eggs, so if egg3 is cracked first it takes
                    // the first position, (0, -0.8).
                    if (EggsCount == 2)
                    {
                        pos += new Vector2(-0.2f, 0f);
                    }

                    if (EggsCount == 3)
                    {
                        pos += new Vector2(0, 0.3f);
                    }

                    // add food to bowl
                    bowl.GetComponent<Container>().AddFood(foodName, null, false, false, 1.2f, pos);

                    // add answer to step2
                    var answerStep2 = transform.parent.Find("Step2").Find("Bowl");
                    // Appends to the same two Step2 lists as the other eggs, keeping image and
                    // position at matching indexes.
                    answerStep2.GetComponent<Container>().m_foodTextureArr.Add(foodName);
                    answerStep2.GetComponent<Container>().m_foodTexturePos.Add(pos);

                    Sequence mySequence = DOTween.Sequence();
                    mySequence.AppendInterval(1.5f)
                            .Append(egg3.transform.DOMoveX(egg3.transform.position.x + 10, 0.8f).SetEase(Ease.InOutBack))
                            .AppendCallback(() =>
                            {
                                Destroy(egg3);

                            })
                            .AppendCallback(() =>
                            {
                                m_isCrack3 = true;
                                m_isCrack = false;
                                m_isEggReady = false;

                                // If this is the last of the three cracks, it marks the egg item
                                // finished and moves to step 2; otherwise it plays praise.
                                if (m_isCrack1 && m_isCrack2 && m_isCrack3)
                                {
                                    m_isCrackFinish = true;

                                    if (menuLayer)
                                    {
                                        menuLayer.MakeFinish(MenuLayer.eggx3);
                                    }

                                    goStep(2);
                                }
                                else
                                {
                                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Great1_3());
                                }
                            });
                };

                // The break sound is played before PlayAnimation, as in the other two crack
                // methods.
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_egg_break);

                // play
                ah.PlayAnimation();
            }
        }
    }
}
