/*
 * Runs the flour-sieving stage: the spoon, flour and sieve slide in, and dropping the spoon over
 * the sieve pours flour into it through PourTool callbacks. Once that pour has ended, OnShakeSieve
 * shakes the sieve so flour falls into the bowl, and the second shake sends the sieve off screen
 * and ends the step. Boolean flags gate each stage, so repeated hovers or taps during an animation
 * are ignored. Every accepted shake also hands the bowl's flour textures and offsets to the
 * sibling Step3 bowl, so the next step starts with them.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Module4_WafflesScene
{
    public class Step2 : StepBase
    {
        public GameObject flour;
        public GameObject spoon;
        public GameObject sieve;
        public GameObject bowl;

        /// <summary>
        /// Pour flags: the first blocks a second pour once it starts, and the Finish flag opens the
        /// shaking stage only after the PourTool end callback.
        /// </summary>
        private bool m_isPourFlour;
        private bool m_isPourFlourFinish;
        /// <summary>
        /// Shake flags: m_isShakeFlour blocks overlapping shakes and is cleared only after the
        /// first shake.
        /// </summary>
        private bool m_isShakeFlour;
        private bool m_isShakeFlourFinish;
        /// <summary>
        /// Counts accepted shakes; its value decides how much the sieve pours and whether the step
        /// ends.
        /// </summary>
        private int m_ShakeSieveCount;

        /// <summary>
        /// Drag handlers are hooked only when the spoon has a MySpriteDrag, and the move-in guide
        /// is tied to the spoon's arrival. The sieve branch assumes a PourLogic component is
        /// present.
        /// </summary>
        void Start()
        {
            if (spoon && spoon.GetComponent<MySpriteDrag>())
            {
                spoon.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                spoon.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                spoon.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out, 1f, 0);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_Then_sieve_300flour, 1f, 0);
                // Runs after the move-in and points the player from the spoon to the bowl.
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(spoon.transform.position, bowl.transform.position);
                };
                Movein(spoon, 0.8f, 10f);
            }
            if (flour)
            {
                Movein(flour, 0.8f, 10f);
            }
            if (sieve)
            {
                Movein(sieve, 0.8f, -10f);
                // The sieve's hover event is the only trigger for pouring, and OnSieveHover
                // filters it by object name.
                sieve.GetComponent<PourLogic>().OnHoverEvent += OnSieveHover;
            }

            _nextButtonClick += nextButtonClick;
        }

        void Update()
        {

        }

        /// <summary>
        /// Matches the exact name "Spoon", so a renamed spoon object would never start the pour.
        /// </summary>
        void OnSieveHover(GameObject go)
        {
            switch (go.name)
            {
                case "Spoon":
                    PourFlour();
                    break;
                default:
                    break;
            }
        }

        void PourFlour()
        {
            // Hover can fire repeatedly while the spoon stays over the sieve, so only the first
            // call continues.
            if (m_isPourFlour)
            {
                return;
            }
            m_isPourFlour = true;
            // Stops the spoon from tweening back and raises it to order 200, with its child
            // sprites at 201, so it draws above everything during the pour.
            spoon.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            spoon.GetComponent<SpriteRenderer>().sortingOrder = 200;
            SpriteRenderer[] sr = spoon.GetComponentsInChildren<SpriteRenderer>();
            foreach (var item in sr)
            {
                if (item.gameObject != spoon)
                {
                    item.sortingOrder = 201;
                }
            }
            GameObject go = null;
            // The three PourTool callbacks are assigned before DoPourIngredient starts the pour,
            // so none of them can fire unset. The shared local go carries the particle object from
            // onPouring to onPourFinish.
            spoon.GetComponent<PourTool>().onPouring = delegate ()
            {
                spoon.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                spoon.GetComponent<SpriteRenderer>().sortingOrder = 140;
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_pour_flour, 1f, true);
                sr = spoon.GetComponentsInChildren<SpriteRenderer>();
                foreach (var item in sr)
                {
                    if (item.gameObject != spoon)
                    {
                        item.sortingOrder = 141;
                        Sequence s = DOTween.Sequence();
                        // Each child sprite fades to transparent over 3 seconds, matching the
                        // 3-second AddFood duration below.
                        s.Append(item.DOFade(0f, 3f));
                    }
                }
                go = Instantiate(Resources.Load("Prefab/PourPowder")) as GameObject;
                go.transform.SetParent(spoon.transform);
                // The powder particle is parented to the spoon at its "trigger" child, so it
                // follows the spoon while it tilts.
                go.transform.localPosition = spoon.transform.Find("trigger").transform.localPosition + new Vector3(0, 0, 0);
                go.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
                go.GetComponent<Particle2DSystem>().sortingOrder = 142;
                string path = "4Waffles_cut/2-4/bowl_flour.png";
                Vector2 delPos = Vector2.zero + new Vector2(0, 0);
                // Fills the sieve with the flour texture at zero offset, which later shakes pour
                // into the bowl.
                sieve.GetComponent<Container>().AddFood(path, null, true, false, 3f, delPos);
            };
            spoon.GetComponent<PourTool>().onPourFinish = delegate ()
            {
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pour_flour);
                // Detaches the particle before stopping it, so already emitted powder stays put,
                // and it is destroyed 5 seconds later.
                go.transform.SetParent(spoon.transform.parent);
                go.GetComponent<Particle2DSystem>().Stop(false);

                if (go != null)
                {
                    Destroy(go, 5f);
                }
                Moveout(flour, 0.8f);
            };
            // Marks the pour done, which is what OnShakeSieve checks, and prompts the player to
            // tap the sieve.
            spoon.GetComponent<PourTool>().onPourEnd = delegate ()
            {
                m_isPourFlourFinish = true;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_great, 1f, 0);
                if (m_isPourFlourFinish)
                {
                    GuideManager.Instance.ShowGuideTouch(sieve.transform.position, true);
                }
            };
            spoon.transform.DOKill();
            spoon.GetComponent<MySpriteDrag>().SetDefaultRotation();
            spoon.GetComponent<MySpriteDrag>().SetDefaultScale();
            spoon.GetComponent<MySpriteDrag>().enabled = false;
            spoon.GetComponent<PourTool>().DoPourIngredient();
        }

        /// <summary>
        /// Entry point for a sieve tap. It does nothing until the pour has ended or while a shake
        /// is running.
        /// </summary>
        public void OnShakeSieve()
        {
            if (!m_isPourFlourFinish)
            {
                return;
            }
            if (m_isShakeFlour)
            {
                return;
            }
            m_isShakeFlour = true;

            GuideManager.Instance.RemoveAllGuides();
            m_ShakeSieveCount++;

            Debug.Log("Shake!!!");
            Sequence ss = DOTween.Sequence();
            AudioManager.Instance.PlayMusic(SoundConfig.Sound_shake_bowl, 1f, true);
            ss.Append(sieve.transform.DOShakePosition(3f, 0.5f, 5, 0));
            // First shake calls PourFood with 0.7f and false; the second calls it with 0 and true.
            // The sieve empties over two shakes.
            if (m_ShakeSieveCount == 1)
            {
                sieve.GetComponent<Container>().PourFood(true, 1.6f, 0.7f, false);
            }
            if (m_ShakeSieveCount == 2)
            {
                sieve.GetComponent<Container>().PourFood(true, 1.6f, 0, true);
            }
            sieve.GetComponent<FlourFall>().ShowAnimation();
            // Offset used when this shake's flour texture is added to the bowl.
            Vector2 vec = new Vector2(0.1f, -0.6f);
            if (m_ShakeSieveCount == 3)
            {
                vec = new Vector2(0f, 0.5f);
            }

            // Requires a sibling named "Step3" with a child "Bowl". Its container takes this
            // bowl's texture and position collections, and then gets this shake's path and offset
            // appended.
            Transform bowlStep3 = transform.parent.Find("Step3").Find("Bowl");
            bowlStep3.GetComponent<Container>().m_foodTextureArr = bowl.GetComponent<Container>().m_foodTextureArr;
            bowlStep3.GetComponent<Container>().m_foodTexturePos = bowl.GetComponent<Container>().m_foodTexturePos;
            string path1 = "4Waffles_cut/2-4/bowl_flour.png";
            bowl.GetComponent<Container>().AddFood(path1, null, true, false, 2f, vec);
            bowlStep3.GetComponent<Container>().m_foodTextureArr.Add(path1);
            bowlStep3.GetComponent<Container>().m_foodTexturePos.Add(vec);

            ss.AppendCallback(
                () =>
                {
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_shake_bowl);
                    sieve.GetComponent<FlourFall>().StopAnimation();
                });
            // The half-second pause lets the flour settle before the next shake is allowed or the
            // sieve leaves.
            ss.AppendInterval(0.5f);

            ss.AppendCallback(
                () =>
                {
                    // After shake 1 the flag is cleared so the player can tap again. After shake 2
                    // it stays set, blocking further taps while the sieve slides to x = -10 and is
                    // destroyed, the menu marks flour300g and the step ends.
                    if (m_ShakeSieveCount <= 1)
                    {
                        m_isShakeFlour = false;
                    }
                    else
                    {
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_ah_ha, 1f, 0);
                        sieve.transform.DOMoveX(-10, 0.8f).SetEase(Ease.InCirc).OnComplete(delegate ()
                        {
                            Destroy(sieve);
                            m_isShakeFlourFinish = true;
                            if (menuLayer)
                            {
                                menuLayer.MakeFinish(MenuLayer.flour300g);
                            }
                            if (m_isShakeFlourFinish)
                            {
                                StepEnd();
                            }
                        });
                    }
                });
        }

        protected override void StepEnd()
        {
            base.StepEnd();
        }
        /// <summary>
        /// Hooked to the base next-button action in Start, and jumps to step 3.
        /// </summary>
        void nextButtonClick()
        {
            goStep(3);
        }
    }
}
