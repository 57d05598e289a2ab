/*
 * Runs the egg-adding stage of the fried-egg scene, from bringing the molds in to cracking two
 * eggs into them. Start fixes the crack positions, mold textures and a chain of move-in tweens
 * from selectMold, and wires drag and pot-hover events. Dropping an egg on the pot makes it jump
 * to a crack position. CrackEgg1 or CrackEgg2 then plays the crack animation, adds egg sprites to
 * a mold and removes the shell. m_isEggReady and m_isCrack keep the two eggs from overlapping, and
 * once both eggs have been cracked the scene moves on to step 4.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace Module3_FriedEggsScene
{
    /// <summary>
    /// Only one egg can be on its way to the pot or being cracked at any time. EggsCount records
    /// how many have finished, which decides where the next egg lands and which mold receives it.
    /// </summary>
    public class Step3 : StepBase
    {
        /// <summary>
        /// Its rect size over its referenceResolution gives the scale applied to the horizontal and
        /// vertical crack offsets computed in Start.
        /// </summary>
        public CanvasScaler referenceCanvas;
        /// <summary>
        /// World positions above the pot where the first and second eggs to arrive land before
        /// cracking.
        /// </summary>
        private Vector3 m_crackEggPos1 = Vector3.zero;
        private Vector3 m_crackEggPos2 = Vector3.zero;
        /// <summary>
        /// Mold numbers 1–4 use two molds with one egg each. Numbers 5–9 use only mold1, which
        /// holds both eggs plus yolk layers. Texture setup runs only for 1–9.
        /// </summary>
        public int selectMold;
        public GameObject mold1;
        public GameObject mold2;
        public GameObject pot;
        /// <summary>
        /// Child objects named "shadow" on each egg. They fade while the egg is dragged.
        /// </summary>
        private GameObject m_shadow1, m_shadow2;
        public GameObject egg1, egg2;
        /// <summary>
        /// Set while one egg is jumping to the pot or being cracked, so that a hover by the other
        /// egg is ignored. It is cleared after the shell is destroyed.
        /// </summary>
        private bool m_isEggReady = false;
        /// <summary>
        /// Set once the matching egg has landed at its crack position. They allow that egg's Crack
        /// method to run, and together they form the finish condition.
        /// </summary>
        private bool m_isCrack1 = false;
        private bool m_isCrack2 = false;
        private bool m_isCrack3 = false;
        /// <summary>
        /// Guards against a second crack starting while a crack animation and shell exit are still
        /// running.
        /// </summary>
        private bool m_isCrack = false;
        private bool m_isCrackFinish = false;
        /// <summary>
        /// Number of eggs whose crack animation has finished. It is 0 before the first egg, 1 after
        /// it and 2 after the second.
        /// </summary>
        private int EggsCount = 0;

        /// <summary>
        /// Resource path handed to AnimationHelp for the crack frames 1 to 3.
        /// </summary>
        private string m_EggAnimationPath = "1omellette_cut/make1/egg";

        void Start()
        {
            // Passes the mold choice to a sibling object named "Step4". That sibling must exist
            // under the same parent or Start throws here.
            transform.parent.Find("Step4").GetComponent<Step4>().selectMold = selectMold;

            if (egg1)
            {
                // The handlers match eggs by GameObject name ("Egg1"/"Egg2"), so these objects
                // must keep those names.
                egg1.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                egg1.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                egg1.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                m_shadow1 = egg1.transform.Find("shadow").gameObject;
            }
            if (egg2)
            {
                egg2.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                egg2.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                egg2.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                m_shadow2 = egg2.transform.Find("shadow").gameObject;
            }

            // PourLogic reports any object hovering the pot. OnPotHover turns that report into the
            // egg jump.
            pot.GetComponent<PourLogic>().OnHoverEvent += OnPotHover;

            // Scale example: a canvas rect 1536 wide with a reference width of 768 gives a factor
            // of 2. Eggs then land 2 units either side of the pot for molds up to 4, and 1 unit
            // either side for larger numbers. They sit 1.5 scaled units above the pot and 1 unit
            // toward negative z.
            if (selectMold <= 4)
            {
                m_crackEggPos1 = pot.transform.position + new Vector3(-1.0f * (referenceCanvas.GetComponent<RectTransform>().rect.width / referenceCanvas.referenceResolution.x), 1.5f * (referenceCanvas.GetComponent<RectTransform>().rect.height / referenceCanvas.referenceResolution.y), -1.0f);
                m_crackEggPos2 = pot.transform.position + new Vector3(1.0f * (referenceCanvas.GetComponent<RectTransform>().rect.width / referenceCanvas.referenceResolution.x), 1.5f * (referenceCanvas.GetComponent<RectTransform>().rect.height / referenceCanvas.referenceResolution.y), -1.0f);
            }
            else
            {
                m_crackEggPos1 = pot.transform.position + new Vector3(-0.5f * (referenceCanvas.GetComponent<RectTransform>().rect.width / referenceCanvas.referenceResolution.x), 1.5f * (referenceCanvas.GetComponent<RectTransform>().rect.height / referenceCanvas.referenceResolution.y), -1.0f);
                m_crackEggPos2 = pot.transform.position + new Vector3(0.5f * (referenceCanvas.GetComponent<RectTransform>().rect.width / referenceCanvas.referenceResolution.x), 1.5f * (referenceCanvas.GetComponent<RectTransform>().rect.height / referenceCanvas.referenceResolution.y), -1.0f);
            }

            // Texture paths follow make1/<mold>/front.png and back.png. For mold 5, for example,
            // the path is "3FriedEggsBacon_cut/make1/5/front.png".
            if (selectMold > 0 && selectMold <= 9)
            {
                mold1.GetComponent<Container>().m_frontTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/front.png";
                mold1.GetComponent<Container>().m_bodyTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/back.png";
                mold2.GetComponent<Container>().m_frontTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/front.png";
                mold2.GetComponent<Container>().m_bodyTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/back.png";
                // Single-mold layouts (5–9) add a body.png layer between front and back.
                if (selectMold >= 5)
                {
                    mold1.GetComponent<Container>().m_subfrontTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/body.png";
                    mold2.GetComponent<Container>().m_subfrontTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/body.png";
                }

                if (selectMold <= 4)
                {
                    // The move-in finish action chains the next stage. It slides both molds to 0.3
                    // scaled units above the pot, then brings in the eggs. Setting it to null at
                    // the end leaves a single run of this body.
                    _moveinEndAction = () =>
                    {
                        // With a canvas localScale.y of 0.01, the offset is 0.3 × 0.01 × 100 = 0.3
                        // world units above the pot.
                        mold1.transform.DOMoveY(pot.transform.position.y + 0.3f * referenceCanvas.transform.localScale.y * 100, 1.0f).OnComplete(() =>
                        {
                            // Replaced before the eggs move in, so the eggs' arrival shows a drag
                            // hint from egg1 to the pot rather than repeating the mold slide.
                            _moveinEndAction = () => { GuideManager.Instance.ShowGuideMove(egg1.transform.position, pot.transform.position); };
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                            Movein(egg1, 0.8f, 10.0f);
                            Movein(egg2, 0.8f, 10.0f);
                        });
                        mold2.transform.DOMoveY(pot.transform.position.y + 0.3f * referenceCanvas.transform.localScale.y * 100, 1.0f);
                        // Runs right after the tweens are scheduled, not after they finish. The
                        // egg stage is started later by the OnComplete callback instead.
                        _moveinEndAction = null;
                    };

                    Movein(mold1, 0.8f, 10.0f);
                    Movein(mold2, 0.8f, 10.0f);
                }
                else
                {
                    // Single-mold path: mold1 drops onto the pot's height, then the eggs are
                    // brought in the same way as in the two-mold path.
                    _moveinEndAction = () =>
                    {
                        mold1.transform.DOMoveY(pot.transform.position.y, 1.0f).OnComplete(() =>
                        {
                            _moveinEndAction = () => { GuideManager.Instance.ShowGuideMove(egg1.transform.position, pot.transform.position); };
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                            Movein(egg1, 0.8f, 10.0f);
                            Movein(egg2, 0.8f, 10.0f);
                        });

                        _moveinEndAction = null;
                    };
                    // Places mold1 directly above the pot, 1.5 scaled units up, before its
                    // move-in, so that the later DOMoveY drops it straight onto the pot.
                    mold1.transform.position = new Vector3(pot.transform.position.x, pot.transform.position.y + 1.5f * referenceCanvas.transform.localScale.y * 100, mold1.transform.position.z);
                    Movein(mold1, 0.8f, 10.0f);
                }

                // The voice prompt plays right away, alongside the mold move-in, and only for
                // valid mold numbers.
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_now_lets_add_2eggs);
            }
        }

        void Update()
        {

        }


        /// <summary>
        /// Calls the base drag handling first, then fades out the shadow of whichever egg is picked
        /// up.
        /// </summary>
        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnBeginDragActionFood(spriteDrag);
            // Other draggable names fall through without touching a shadow.
            switch (spriteDrag.gameObject.name)
            {
                case "Egg1":
                    ShadowFade(m_shadow1, true);
                    break;
                case "Egg2":
                    ShadowFade(m_shadow2, true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// When a released egg tweens back to its start, its shadow is faded back in.
        /// </summary>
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Dispatches a pot hover to the jump routine of the matching egg. Hovers by any other
        /// object are ignored.
        /// </summary>
        void OnPotHover(GameObject go)
        {
            switch (go.name)
            {
                case "Egg1":
                    MoveEgg1();
                    break;
                case "Egg2":
                    MoveEgg2();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Takes egg1 out of dragging and jumps it to the next free crack position. It does nothing
        /// if another egg is already in progress.
        /// </summary>
        void MoveEgg1()
        {
            // The flag is claimed before any tween starts, so a second hover during the jump
            // returns here.
            if (m_isEggReady)
                return;

            m_isEggReady = true;
            if (egg1 && egg1.GetComponent<MySpriteDrag>())
            {
                egg1.GetComponent<MySpriteDrag>().releaseAutoBack = false;
                // Stops any drag-return tween so it cannot fight the jump. Rotation and scale are
                // reset, and drag is disabled so the egg stays put.
                egg1.transform.DOKill();
                egg1.GetComponent<MySpriteDrag>().SetDefaultRotation();
                egg1.GetComponent<MySpriteDrag>().SetDefaultScale();
                egg1.GetComponent<MySpriteDrag>().enabled = false;
                Vector3 target = Vector3.zero;
                // The first egg to arrive, whichever it is, takes position 1. The second takes
                // position 2.
                if (EggsCount == 0)
                {
                    target = m_crackEggPos1;
                }
                else if (EggsCount == 1)
                {
                    target = m_crackEggPos2;
                }

                // A single jump of height 1 lasting 0.5 s.
                Sequence seq = DOTween.Sequence();
                seq.Append(egg1.transform.DOJump(target, 1.0f, 1, 0.5f));
                // Only after landing does the tap hint appear and CrackEgg1 become allowed.
                seq.AppendCallback(() =>
                {
                    GuideManager.Instance.ShowGuideTouch(egg1.transform.position);
                    m_isCrack1 = true;
                });
            }
        }
        /// <summary>
        /// Mirror of MoveEgg1 for egg2. It shares m_isEggReady and EggsCount, so the two eggs take
        /// turns.
        /// </summary>
        void MoveEgg2()
        {
            if (m_isEggReady)
                return;

            m_isEggReady = true;
            if (egg2 && egg2.GetComponent<MySpriteDrag>())
            {
                egg2.GetComponent<MySpriteDrag>().releaseAutoBack = false;
                egg2.transform.DOKill();
                egg2.GetComponent<MySpriteDrag>().SetDefaultRotation();
                egg2.GetComponent<MySpriteDrag>().SetDefaultScale();
                egg2.GetComponent<MySpriteDrag>().enabled = false;
                Vector3 target = Vector3.zero;
                if (EggsCount == 0)
                {
                    target = m_crackEggPos1;
                }
                else if (EggsCount == 1)
                {
                    target = m_crackEggPos2;
                }

                Sequence seq = DOTween.Sequence();
                seq.Append(egg2.transform.DOJump(target, 1.0f, 1, 0.5f));
                seq.AppendCallback(() =>
                {
                    GuideManager.Instance.ShowGuideTouch(egg2.transform.position);
                    m_isCrack2 = true;
                });
            }
        }

        /// <summary>
        /// Plays egg1's crack frames and adds egg sprites to a mold. It then slides the shell off,
        /// destroys it and frees the stage for the other egg. It needs egg1 to have landed via
        /// MoveEgg1 first.
        /// </summary>
        public void CrackEgg1()
        {
            // Taps before egg1 has landed are ignored.
            if (!m_isCrack1)
                return;

            // Ignores the tap while a crack is already running, including this egg's own crack if
            // tapped repeatedly.
            if (m_isCrack)
                return;

            m_isCrack = true;
            GuideManager.Instance.RemoveGuideTouch();
            if (egg1.GetComponent<AnimationHelp>())
            {
                var ah = egg1.GetComponent<AnimationHelp>();
                // Plays frames 1 to 3 from m_EggAnimationPath. The work below runs only when the
                // animation reports it has finished.
                ah.SetAnimationList(m_EggAnimationPath, 1, 3, true);
                ah.finishCallback = delegate ()
                {
                    // Counting in the callback rather than at the tap means EggsCount reflects
                    // completed cracks only.
                    EggsCount++;
                    string Egg1 = "3FriedEggsBacon_cut/make1/" + selectMold + "/egg1.png";
                    string Egg2 = "3FriedEggsBacon_cut/make1/" + selectMold + "/egg2.png";
                    string Yolk1 = "3FriedEggsBacon_cut/make1/" + selectMold + "/yolk1.png";
                    string Yolk2 = "3FriedEggsBacon_cut/make1/" + selectMold + "/yolk2.png";

                    var eggPos = new Vector2();
                    // First completed egg: egg1.png goes into mold1. For molds 5–9, yolk1.png is
                    // layered on top as well.
                    if (EggsCount == 1)
                    {
                        if (selectMold <= 4)
                        {
                            mold1.GetComponent<Container>().AddFood(Egg1, null, false, false, 1.2f, eggPos);
                        }
                        else
                        {
                            mold1.GetComponent<Container>().AddFood(Egg1, null, true, false, 1.5f, eggPos);
                            mold1.GetComponent<Container>().AddFood(Yolk1, null, false, false, 1.2f, eggPos, Vector3.one, 50);
                        }
                    }
                    // Second completed egg: for molds 1–4, egg1.png goes into mold2. For molds
                    // 5–9, egg2.png and yolk2.png go into mold1 beside the first egg.
                    if (EggsCount == 2)
                    {
                        if (selectMold <= 4)
                        {
                            mold2.GetComponent<Container>().AddFood(Egg1, null, false, false, 1.2f, eggPos);
                        }
                        else
                        {
                            mold1.GetComponent<Container>().AddFood(Egg2, null, true, false, 1.5f, eggPos);
                            mold1.GetComponent<Container>().AddFood(Yolk2, null, false, false, 1.2f, eggPos, Vector3.one, 50);
                        }
                    }

                    // The shell stays visible for 1.5 s after the mold update, then leaves.
                    Sequence seq = DOTween.Sequence();
                    seq.AppendInterval(1.5f);

                    // Slides the shell 10 units right over 0.8 s with an overshooting ease, then
                    // destroys it.
                    seq.Append(egg1.transform.DOMoveX(egg1.transform.position.x + 10.0f, 0.8f).SetEase(Ease.InOutBack));
                    seq.AppendCallback(() =>
                    {
                        Destroy(egg1);
                    });

                    if (EggsCount >= 3)
                    {
                        seq.AppendCallback(() =>
                        {
                            
                        });
                    }

                    // Clearing m_isCrack and m_isEggReady lets the other egg be dropped and
                    // cracked.
                    seq.AppendCallback(() =>
                    {
                        m_isCrack1 = true;
                        m_isCrack = false;
                        m_isEggReady = false;

                        // m_isEggReady stays set until this point, so the other egg's flag is only
                        // true here if that egg was already handled. Trace: egg1 finishes first
                        // while m_isCrack2 is still false, so nothing happens. When egg2 later
                        // finishes, both flags are true and the stage ends.
                        if (m_isCrack1 && m_isCrack2)
                        {
                            m_isCrackFinish = true;
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_nice);
                            if (menuLayer)
                            {
                                menuLayer.MakeFinish(MenuLayer.eggx2);
                            }
                            // Reports the two-egg task to the menu when one is present, then
                            // advances to step 4.
                            goStep(4);
                        }
                    });
                };
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_egg_break);
                ah.PlayAnimation();
            }
        }

        /// <summary>
        /// Mirror of CrackEgg1 for egg2. It uses the same EggsCount-based choice of mold and
        /// sprites and the same shared m_isCrack guard.
        /// </summary>
        public void CrackEgg2()
        {
            if (!m_isCrack2)
                return;

            if (m_isCrack)
                return;

            m_isCrack = true;
            GuideManager.Instance.RemoveGuideTouch();
            if (egg2.GetComponent<AnimationHelp>())
            {
                var ah = egg2.GetComponent<AnimationHelp>();
                ah.SetAnimationList(m_EggAnimationPath, 1, 3, true);
                // The sprites picked depend on how many eggs have finished so far, not on which
                // egg this is. If egg2 is cracked first, it fills the first slot.
                ah.finishCallback = delegate ()
                {
                    EggsCount++;
                    string Egg1 = "3FriedEggsBacon_cut/make1/" + selectMold + "/egg1.png";
                    string Egg2 = "3FriedEggsBacon_cut/make1/" + selectMold + "/egg2.png";
                    string Yolk1 = "3FriedEggsBacon_cut/make1/" + selectMold + "/yolk1.png";
                    string Yolk2 = "3FriedEggsBacon_cut/make1/" + selectMold + "/yolk2.png";

                    var eggPos = new Vector2();
                    // Same slot rules as CrackEgg1: count 1 fills mold1, and count 2 fills mold2
                    // for molds 1–4 or adds egg2 and yolk2 to mold1 otherwise.
                    if (EggsCount == 1)
                    {
                        if (selectMold <= 4)
                        {
                            mold1.GetComponent<Container>().AddFood(Egg1, null, false, false, 1.2f, eggPos);
                        }
                        else
                        {
                            mold1.GetComponent<Container>().AddFood(Egg1, null, true, false, 1.5f, eggPos);
                            mold1.GetComponent<Container>().AddFood(Yolk1, null, false, false, 1.2f, eggPos, Vector3.one, 50);
                        }
                    }
                    if (EggsCount == 2)
                    {
                        if (selectMold <= 4)
                        {
                            mold2.GetComponent<Container>().AddFood(Egg1, null, false, false, 1.2f, eggPos);
                        }
                        else
                        {
                            mold1.GetComponent<Container>().AddFood(Egg2, null, true, false, 1.5f, eggPos);
                            mold1.GetComponent<Container>().AddFood(Yolk2, null, false, false, 1.2f, eggPos, Vector3.one, 50);
                        }
                    }

                    Sequence seq = DOTween.Sequence();
                    seq.AppendInterval(1.5f);

                    // Shell exit matches egg1: a 1.5 s pause, a 10-unit slide right over 0.8 s,
                    // then Destroy.
                    seq.Append(egg2.transform.DOMoveX(egg2.transform.position.x + 10.0f, 0.8f).SetEase(Ease.InOutBack));
                    seq.AppendCallback(() =>
                    {
                        Destroy(egg2);
                    });

                    if (EggsCount >= 3)
                    {
                        seq.AppendCallback(() =>
                        {
                            
                        });
                    }

                    // Frees the shared guards so egg1 can proceed if it has not been cracked yet.
                    seq.AppendCallback(() =>
                    {
                        m_isCrack2 = true;
                        m_isCrack = false;
                        m_isEggReady = false;

                        // This passes once both eggs have landed and cracked, whichever order they
                        // came in. It then reports to the menu and goes to step 4.
                        if (m_isCrack1 && m_isCrack2)
                        {
                            m_isCrackFinish = true;
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_nice);
                            if (menuLayer)
                            {
                                menuLayer.MakeFinish(MenuLayer.eggx2);
                            }
                            goStep(4);
                        }
                    });
                };
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_egg_break);
                ah.PlayAnimation();
            }
        }
    }
}
