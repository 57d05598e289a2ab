/*
 * Sets up a step where the player drops two eggs and a spoonful of sugar into a bowl. Start slides
 * the items in, hooks their drag events and listens for drops on the bowl. OnBowlHover routes each
 * drop by object name. A dropped egg jumps to a crack point and waits for a public CrackEgg1 or
 * CrackEgg2 call, which plays the crack animation. That call then adds the egg to this bowl,
 * records it in the Step2 bowl and sends the egg away. The spoon hands control to PourTool, whose
 * callbacks fill the bowl with sugar. Shared flags let only one egg crack at a time, and whichever
 * of the eggs and the sugar finishes last calls StepEnd.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Module4_WafflesScene
{
    public class Step1 : StepBase
    {
        /// <summary>
        /// Used without null checks in Start and every drop handler; it must carry PourLogic and
        /// Container components.
        /// </summary>
        public GameObject bowl;
        public GameObject egg1;
        public GameObject egg2;
        public GameObject sugar;
        public GameObject spoon;
        /// <summary>
        /// Shadows under egg1 and egg2, passed to ShadowFade as the matching egg is lifted or
        /// returns.
        /// </summary>
        public GameObject m_shadow1;
        public GameObject m_shadow2;
        public GameObject spotLight;

        /// <summary>
        /// Point an egg jumps to before cracking, set in Start as the bowl position plus (0, 1.2,
        /// -1); a bowl at (2, 0, 0) gives (2, 1.2, -1).
        /// </summary>
        private Vector3 m_crackEggPos = Vector3.zero;
        /// <summary>
        /// True while an egg sits at the crack point or is being cracked; the other egg's drop is
        /// ignored until that egg's exit sequence clears it, so eggs go in one at a time.
        /// </summary>
        private bool m_isEggReady = false;
        /// <summary>
        /// Set when egg1 lands at the crack point and left true afterwards, so it both unlocks
        /// CrackEgg1 and counts egg1 in the both-eggs check.
        /// </summary>
        private bool m_isCrack1 = false;
        private bool m_isCrack2 = false;
        /// <summary>
        /// True from the start of a crack animation until its exit sequence ends; blocks a second
        /// crack call meanwhile.
        /// </summary>
        private bool m_isCrack = false;
        /// <summary>
        /// Checked together with m_isPourSugarFinish so that whichever task finishes last ends the
        /// step.
        /// </summary>
        private bool m_isCrackFinish = false;
        /// <summary>
        /// Makes PourSugar run only once.
        /// </summary>
        private bool m_isPourSugar = false;
        private bool m_isPourSugarFinish = false;
        /// <summary>
        /// Number of finished crack animations, used to offset each new egg image in the bowl.
        /// </summary>
        private int EggsCount = 0;

        /// <summary>
        /// Frame path given to AnimationHelp with range 1 to 3 for either egg's crack.
        /// </summary>
        private string m_EggAnimationPath = "1omellette_cut/make1/egg";

        // Use this for initialization
        void Start()
        {
            if(spotLight)
            {
                spotLight.SetActive(true);
            }
            if (egg1)
            {
                // Each egg reports drag start, drop and tween back to this step's overrides; the
                // spoon below uses the same handlers.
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
            if (spoon && spoon.GetComponent<MySpriteDrag>())
            {
                spoon.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                spoon.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                spoon.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                // Spoon and sugar slide in only when assigned; their renderers move to
                // itemsortingLayerName later in _moveinEndAction.
                Movein(spoon, 0.8f, 10);
            }
            if (sugar)
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_first_of_all_2eggs_10sugar);
                Movein(sugar, 0.8f, 10);
            }
            // Dropping an item on the bowl raises OnHoverEvent with that item, which OnBowlHover
            // sorts by name.
            bowl.GetComponent<PourLogic>().OnHoverEvent += OnBowlHover;
            m_crackEggPos = bowl.transform.position + new Vector3(0f, 1.2f, -1f);
            // Holds the action that shows the drag guide from egg1 to the bowl and puts every
            // sugar and spoon renderer on itemsortingLayerName.
            _moveinEndAction = () =>
            {
                GuideManager.Instance.ShowGuideMove(egg1.transform.position, bowl.transform.position);
                SpriteRenderer[] allChildren = sugar.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sr in allChildren)
                {
                    sr.sortingLayerName = itemsortingLayerName;
                }
                allChildren = spoon.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sr in allChildren)
                {
                    sr.sortingLayerName = itemsortingLayerName;
                }
            };
            Movein(egg1, 0.8f, 10);
            Movein(m_shadow1, 0.8f, 10);
            Movein(egg2, 0.8f, 10);
            Movein(m_shadow2, 0.8f, 10);
            bowl.SetActive(true);
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Calls ShadowFade with true for the lifted egg's shadow, matched by GameObject name; the
        /// spoon and other names get only the base behavior.
        /// </summary>
        protected override void OnBeginDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnBeginDragActionFood(spriteDrag);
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
        /// Counterpart of the begin handler: when an egg tweens back to its start, its shadow gets
        /// ShadowFade with false.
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
        /// "Egg1" and "Egg2" start that egg's jump, "Spoon" starts the sugar pour, and any other
        /// name is ignored.
        /// </summary>
        private void OnBowlHover(GameObject go)
        {
            switch(go.name)
            {
                case "Egg1":
                    MoveEgg1();
                    break;
                case "Egg2":
                    MoveEgg2();
                    break;
                case "Spoon":
                    PourSugar();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Takes egg1 out of dragging and jumps it to the crack point in 0.5 s with one hop of
        /// height 1. The final callback sets m_isCrack1, which CrackEgg1 waits for. Returns at once
        /// while another egg holds the crack point.
        /// </summary>
        private void MoveEgg1()
        {
            if (m_isEggReady) return;
            m_isEggReady = true;
            if (egg1 && egg1.GetComponent<MySpriteDrag>())
            {
                // Turns off auto return and kills running tweens before the jump, so nothing pulls
                // the egg back mid-flight.
                egg1.GetComponent<MySpriteDrag>().releaseAutoBack = false;
                egg1.transform.DOKill();
                egg1.GetComponent<MySpriteDrag>().SetDefaultRotation();
                egg1.GetComponent<MySpriteDrag>().SetDefaultScale();
                egg1.GetComponent<MySpriteDrag>().enabled = false;
                Sequence sequence = DOTween.Sequence();
                sequence.Append(egg1.transform.DOJump(m_crackEggPos, 1f, 1, 0.5f));
                sequence.AppendCallback(() => {
                    m_isCrack1 = true;
                });
            }
        }

        /// <summary>
        /// Same as MoveEgg1 for egg2, ending by setting m_isCrack2.
        /// </summary>
        private void MoveEgg2()
        {
            if (m_isEggReady) return;
            m_isEggReady = true;
            if (egg2 && egg2.GetComponent<MySpriteDrag>())
            {
                egg2.GetComponent<MySpriteDrag>().releaseAutoBack = false;
                egg2.transform.DOKill();
                egg2.GetComponent<MySpriteDrag>().SetDefaultRotation();
                egg2.GetComponent<MySpriteDrag>().SetDefaultScale();
                egg2.GetComponent<MySpriteDrag>().enabled = false;
                Sequence sequence = DOTween.Sequence();
                sequence.Append(egg2.transform.DOJump(m_crackEggPos, 1f, 1, 0.5f));
                sequence.AppendCallback(()=> {
                    m_isCrack2 = true;
                });
            }
        }

        /// <summary>
        /// Cracks egg1 only after it has landed and while no other crack is running. Plays the
        /// break sound and the three-frame animation; all later work happens in the animation's
        /// finish callback.
        /// </summary>
        public void CrackEgg1()
        {
            if (!m_isCrack1) return;
            if (m_isCrack) return;
            m_isCrack = true;
            if (egg1.GetComponent<AnimationHelp>())
            {
                AnimationHelp animationHelper = egg1.GetComponent<AnimationHelp>();
                animationHelper.SetAnimationList(m_EggAnimationPath, 1, 3);
                animationHelper.finishCallback = () =>
                {
                    EggsCount++;
                    string texture = @"1omellette_cut/make1/bowl_egg.png";
                    Vector2 foodPos = new Vector2(0,-0.8f);
                    // Offset by crack order: the first egg sits at (0, -0.8), the second at (-0.2,
                    // -0.8), and a third would sit at (0, -0.5).
                    if(EggsCount == 2)
                    {
                        foodPos += new Vector2(-0.2f,0f);
                    }
                    if(EggsCount == 3)
                    {
                        foodPos += new Vector2(0f,0.3f);
                    }                    
                    // Shows the egg in this bowl, then appends the same texture and position to
                    // the Container of the Bowl under the sibling "Step2". The two lists grow
                    // together, so index i in each describes the same food.
                    bowl.GetComponent<Container>().AddFood(texture, null, false, false, 1.2f, foodPos);
                    //存储新的食物放在bowl中的位置
                    Transform bowlStep2 = transform.parent.Find("Step2").Find("Bowl");
                    bowlStep2.GetComponent<Container>().m_foodTextureArr.Add(texture);
                    bowlStep2.GetComponent<Container>().m_foodTexturePos.Add(foodPos);
                    //拖动鸡蛋离开厨台
                    Sequence sequence = DOTween.Sequence();
                    // Waits 1.5 s, slides the egg 10 units right over 0.8 s, then destroys it.
                    sequence.AppendInterval(1.5f);
                    sequence.Append(egg1.transform.DOMoveX(egg1.transform.position.x + 10, 0.8f).SetEase(Ease.InOutBack));
                    sequence.AppendCallback(() =>
                    {
                        Destroy(egg1);
                    });
                    if (EggsCount >= 3)
                    {
                        sequence.AppendCallback(() =>
                        {                           
                        });
                    }
                    // Clears m_isCrack and m_isEggReady so the other egg can be dropped. Both
                    // crack flags can only be true after the second egg has landed, and with one
                    // egg at a time only that egg's sequence reaches the inner branch.
                    sequence.AppendCallback(() =>
                    {
                        m_isCrack1 = true;
                        m_isCrack = false;
                        m_isEggReady = false;
                        if(m_isCrack1 && m_isCrack2)
                        {
                            m_isCrackFinish = true;
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_1());
                            if(menuLayer)
                            {
                                menuLayer.MakeFinish(MenuLayer.eggx2);
                            }
                            // Ends the step only if the sugar is already poured; otherwise
                            // onPourEnd repeats this check later.
                            if(m_isCrackFinish && m_isPourSugarFinish)
                            {
                                StepEnd();
                            }
                        }
                    });
                };
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_egg_break);
                animationHelper.PlayAnimation();
            }
        }

        /// <summary>
        /// Same as CrackEgg1 for egg2, sharing EggsCount, m_isCrack and the end checks.
        /// </summary>
        public void CrackEgg2()
        {
            if (!m_isCrack2) return;
            if (m_isCrack) return;
            m_isCrack = true;
            if (egg2.GetComponent<AnimationHelp>())
            {
                AnimationHelp animationHelper = egg2.GetComponent<AnimationHelp>();
                animationHelper.SetAnimationList(m_EggAnimationPath, 1, 3);
                animationHelper.finishCallback = () =>
                {
                    EggsCount++;
                    string texture = @"1omellette_cut/make1/bowl_egg.png";
                    Vector2 foodPos = new Vector2(0, -0.8f);                 
                    if (EggsCount == 2)
                    {
                        foodPos += new Vector2(-0.2f, 0f);
                    }
                    if (EggsCount == 3)
                    {
                        foodPos += new Vector2(0f, 0.3f);
                    }
                    bowl.GetComponent<Container>().AddFood(texture, null, false, false, 1.2f, foodPos);
                    //存储新的食物放在bowl中的位置
                    Transform bowlStep2 = transform.parent.Find("Step2").Find("Bowl");
                    bowlStep2.GetComponent<Container>().m_foodTextureArr.Add(texture);
                    bowlStep2.GetComponent<Container>().m_foodTexturePos.Add(foodPos);
                    //拖动鸡蛋离开厨台
                    Sequence sequence = DOTween.Sequence();
                    sequence.AppendInterval(1.5f);
                    sequence.Append(egg2.transform.DOMoveX(egg2.transform.position.x + 10, 0.8f).SetEase(Ease.InOutBack));
                    sequence.AppendCallback(() =>
                    {
                        Destroy(egg2);
                    });
                    if (EggsCount >= 3)
                    {
                        sequence.AppendCallback(() =>
                        {                            
                        });
                    }
                    sequence.AppendCallback(() =>
                    {
                        m_isCrack2 = true;
                        m_isCrack = false;
                        m_isEggReady = false;
                        if (m_isCrack1 && m_isCrack2)
                        {
                            m_isCrackFinish = true;
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Great4_1());
                            if (menuLayer)
                            {
                                menuLayer.MakeFinish(MenuLayer.eggx2);
                            }
                            if (m_isCrackFinish && m_isPourSugarFinish)
                            {
                                StepEnd();
                            }
                        }
                    });                    
                };
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_egg_break);
                animationHelper.PlayAnimation();
            }
        }

        /// <summary>
        /// Locks the spoon, installs three PourTool callbacks and only then calls DoPourIngredient,
        /// so the callbacks are in place before the pour can raise them.
        /// </summary>
        private void PourSugar()
        {
            if (m_isPourSugar) return;
            m_isPourSugar = true;
            spoon.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            // Lifts the spoon to order 200 and its child renderers to 201 so they draw above the
            // scene while the pour starts.
            spoon.GetComponent<SpriteRenderer>().sortingOrder = 200;
            SpriteRenderer[] srArr = spoon.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in srArr)
            {
                if (sr.gameObject != spoon)
                {
                    sr.sortingOrder = 201;
                }
            }
            // Shared by the callbacks below: onPouring creates the particle object and
            // onPourFinish moves and destroys it, so onPourFinish relies on onPouring having run
            // first.
            GameObject go = null;
            spoon.GetComponent<PourTool>().onPouring = () =>
            {
                // Returns the spoon to the item layer at order 140. Its children go to 141 and
                // fade out over 3 s, and the particles go to 142 so they draw above both.
                spoon.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                spoon.GetComponent<SpriteRenderer>().sortingOrder = 140;
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_pour_cereal);
                srArr = spoon.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sr in srArr)
                {
                    if (sr.gameObject != spoon)
                    {
                        sr.sortingOrder = 141;
                        Sequence seq = DOTween.Sequence();
                        seq.Append(sr.DOFade(0f, 3f));
                    }
                }
                // Loads the PourSugar prefab from Resources and places it at the local position of
                // the spoon's "trigger" child.
                go = (GameObject)Instantiate(Resources.Load("Prefab/PourSugar"));
                go.transform.SetParent(spoon.transform);
                go.transform.localPosition = spoon.transform.Find("trigger").transform.localPosition + new Vector3(0f, 0f, 0f);
                go.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
                go.GetComponent<Particle2DSystem>().sortingOrder = 142;
                //倒出的食物放置在碗中
                Vector2 foodPos = new Vector2(0, -1f);
                // Adds the sugar image at (0, -1) and records the same texture and position in the
                // Step2 bowl, as the eggs do.
                bowl.GetComponent<Container>().AddFood("5Chocolate_Croissant_cut/2-3/bowl_sugar.png", null, true, false, 3f, foodPos);
                Transform bowlStep2 = transform.parent.Find("Step2").Find("Bowl");
                bowlStep2.GetComponent<Container>().m_foodTextureArr.Add("5Chocolate_Croissant_cut/2-3/bowl_sugar.png");
                bowlStep2.GetComponent<Container>().m_foodTexturePos.Add(foodPos);
            };
            spoon.GetComponent<PourTool>().onPourFinish = () =>
            {
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pour_cereal);
                // Moves the particles to sugar's parent so they stop following the spoon, stops
                // them and destroys them 5 s later. Then it ticks the sugar item and slides the
                // sugar out.
                go.transform.SetParent(sugar.transform.parent);
                go.GetComponent<Particle2DSystem>().Stop();
                if (go != null) Destroy(go, 5f);
                if (menuLayer)
                {
                    menuLayer.MakeFinish(MenuLayer.sugar10g);
                }
                Moveout(sugar, 0.8f, true, 10f);
            };
            spoon.GetComponent<PourTool>().onPourEnd = () =>
            {
                // Marks the sugar done and ends the step here if both eggs were already cracked.
                m_isPourSugarFinish = true;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_sweet);
                if(m_isPourSugarFinish && m_isCrackFinish)
                {
                    StepEnd();
                }
            };           
            // Kills the spoon's tweens, resets its rotation and scale and disables dragging, so
            // only the pour tool moves it.
            spoon.transform.DOKill();
            spoon.GetComponent<MySpriteDrag>().SetDefaultRotation();
            spoon.GetComponent<MySpriteDrag>().SetDefaultScale();
            spoon.GetComponent<MySpriteDrag>().enabled = false;
            spoon.GetComponent<PourTool>().DoPourIngredient();
        }

        /// <summary>
        /// Moves on through goStep(2); reached from whichever of the crack and pour sequences
        /// finishes last.
        /// </summary>
        protected override void StepEnd()
        {
            goStep(2);
        }

    }
}
