/*
 * Runs the first cooking step, in which water and cornmeal are poured into a pot. The kettle and
 * cornmeal box slide in, and the pot's PourLogic hover event sends each one to its own pour
 * routine, chosen by name. Each routine disables dragging, sets PourTool callbacks (onPouring,
 * onPourFinish, onPourEnd) and then calls DoPourIngredient. While pouring, it adds the ingredient
 * texture to the pot's Container and also appends it to the Pot under the sibling Step2. Both
 * pours can finish in either order, and StepEnd runs only when the second of the two reaches
 * onPourEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Module2_CornmealScene
{
    public class Step1: StepBase
    {
        public GameObject spotLight;
        public CanvasScaler referenceCanvas;

        public GameObject pot;
        public GameObject kettle;
        public GameObject cornmeal;

        /// <summary>
        /// Set when the water pour starts, so repeated hover events over the pot do not start it
        /// again. The matching Finish flag is set only in the kettle's onPourEnd.
        /// </summary>
        private bool m_isPourWater = false;
        private bool m_isPourWaterFinish = false;

        /// <summary>
        /// Same start/finish pair as the water flags, for the cornmeal box.
        /// </summary>
        private bool m_isPourCornmeal = false;
        private bool m_isPourCornmealFinish = false;

        // Use this for initialization
        void Start()
        {
            if (spotLight)
            {
                spotLight.SetActive(true);
            }


            // Drag handlers are attached only when the kettle has a MySpriteDrag, so a kettle
            // without one never slides in and never gets the guide hint.
            if (kettle && kettle.GetComponent<MySpriteDrag>())
            {
                kettle.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                kettle.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                kettle.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);

                // The callback is stored before Movein is called and shows a drag hint from the
                // kettle's position to the pot's position.
                _moveinEndAction = () => {
                    GuideManager.Instance.ShowGuideMove(kettle.transform.position, pot.transform.position);
                };
                Movein(kettle, .8f, 10);
            }

            // The cornmeal box uses the same drag handlers as the kettle but gets no guide hint.
            if (cornmeal && cornmeal.GetComponent<MySpriteDrag>())
            {
                cornmeal.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                cornmeal.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                cornmeal.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                Movein(cornmeal, .8f, 10);
            }

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_first_500water);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_500cornmeal, 1f, 3f);

            // The pot's hover event is the only entry to both pours; every other object hovering
            // over the pot is ignored.
            pot.GetComponent<PourLogic>().OnHoverEvent += OnPotHover;
        }
        // Update is called once per frame
        void Update()
        {

        }

        void OnPotHover(GameObject go)
        {
            // Matching is by exact GameObject name, so renaming "Kettle" or "CornMeal" in the
            // scene stops that pour from starting.
            switch (go.name)
            {
                case "Kettle":
                    PourWater();
                    break;
                case "CornMeal":
                    PourCornMeal();
                    break;
                default:
                    break;
            }
        }

        void PourWater()
        {
            if (m_isPourWater)
            {
                return;
            }

            m_isPourWater = true;
            // Once the pour is committed, auto-return on release is turned off and the kettle is
            // lifted to sorting order 200 so it draws above the pot.
            kettle.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            kettle.GetComponent<SpriteRenderer>().sortingOrder = 200;
            // These locals are captured by the callbacks below. onPouring fills go and endPos, and
            // onPourFinish reads them, so onPourFinish depends on onPouring having run first.
            Vector3 startPos = Vector3.zero;
            Vector3 endPos = Vector3.zero;
            Vector3 dropOffset = Vector3.zero;

            GameObject go = null;
            if (kettle.GetComponent<PourTool>())
            {
                kettle.GetComponent<PourTool>().onPouring = () =>
                {
                    // While pouring, the kettle drops back to the item layer at order 40.
                    kettle.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                    kettle.GetComponent<SpriteRenderer>().sortingOrder = 40;

                    Sequence se = DOTween.Sequence();
                    se.AppendCallback(() =>
                    {
                        // The water-drop prefab starts at the kettle's trigger point with zero
                        // height, so it grows into a stream in the sequence below.
                        go = Instantiate(Resources.Load("Prefab/waterdrop")) as GameObject;
                        go.transform.SetParent(kettle.transform);
                        go.transform.localScale = new Vector3(1, 0, 1);
                        go.transform.position = (kettle.transform.Find("trigger")).transform.position + new Vector3(0, 0, 0);
                        dropOffset = pot.transform.position - (kettle.transform.Find("trigger")).transform.position;

                        startPos = go.transform.position;
                        // The stream's end is 1.15 units scaled by the canvas. With a canvas
                        // localScale.y of 0.01 the divisor is 1 and the stream falls 1.15 world
                        // units; at 0.005 it falls 2.3.
                        endPos = startPos + new Vector3(0, -1.15f / (referenceCanvas.transform.localScale.y * 100), 0);

                        Debug.Log("startPos      " + startPos + "     endPos      " + endPos);

                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_pouring_juice);


                        System.Collections.Generic.List<GameObject> list = kettle.GetComponent<Container>().GetFood();
                        foreach (GameObject go2 in list)
                        {
                            // Every food object in the kettle's Container slides down to local y
                            // -1.4/(scale*100) over 2.5 s.
                            go2.transform.DOLocalMoveY(-1.4f / (referenceCanvas.transform.localScale.y * 100), 2.5f);
                        }

                        go.GetComponent<AnimationHelp>().PlayAnimation();

                        Sequence se2 = DOTween.Sequence();
                        se2.Append(go.transform.DOMoveY(endPos.y, 1));
                        // Height stretches with the screen: for a rect height of 1536, a reference
                        // height of 768 and a scale of 0.01, the y scale is 1.4*2/1 = 2.8; x is
                        // fixed at 1.2.
                        se2.Join(go.transform.DOScale(new Vector3(1.2f, 1.4f * (referenceCanvas.GetComponent<RectTransform>().rect.height / referenceCanvas.referenceResolution.y / (referenceCanvas.transform.localScale.y * 100)), 1f), 1f));

                        // After the one-second stream growth, water is added to this pot. The same
                        // texture with a zero position is appended to the Pot under the sibling
                        // Step2, which requires a sibling named "Step2" with a child "Pot".
                        se2.AppendCallback(() =>
                        {
                            pot.GetComponent<Container>().AddFood("2corn_flakes_cut/water2.png", null, true, false, 2.5f);
                            Transform step2 = transform.parent.Find("Step2");
                            Transform step2Pot = step2.Find("Pot");
                            step2Pot.GetComponent<Container>().m_foodTextureArr.Add("2corn_flakes_cut/water2.png");
                            step2Pot.GetComponent<Container>().m_foodTexturePos.Add(new Vector2(0, 0));
                        });
                    });
                };

                // Detaching the drop from the kettle keeps it in place while the kettle moves. Its
                // animation and the looping pour sound stop, and the water task is marked on the
                // menu if one is present.
                kettle.GetComponent<PourTool>().onPourFinish = () =>
                  {
                      AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_great);

                      go.transform.SetParent(kettle.transform.parent);
                      go.GetComponent<AnimationHelp>().StopAnimation(true);
                      AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pouring_juice);

                      if (menuLayer)
                      {
                          menuLayer.MakeFinish(MenuLayer.water500ml);
                      }

                      Sequence se = DOTween.Sequence();
                      // The drop slides a further 1.2/(scale*100) down while shrinking to zero
                      // height over 0.5 s.
                      se.Append(go.transform.DOMove(endPos + new Vector3(0, -1.2f / (referenceCanvas.transform.localScale.y * 100), 0), .5f));
                      se.Join(go.transform.DOScale(new Vector3(1, 0, 1), .5f));
                  };

                kettle.GetComponent<PourTool>().onPourEnd = () =>
                                   {
                                       m_isPourWaterFinish = true;

                                       // Whichever pour ends second triggers StepEnd, because both
                                       // finish flags are checked here and in the cornmeal's
                                       // onPourEnd.
                                       if (m_isPourWaterFinish && m_isPourCornmealFinish)
                                       {
                                           StepEnd();
                                       }
                                   };

                // Tweens on the kettle (such as the slide-in) are killed and its rotation and
                // scale reset before dragging is disabled and PourTool takes over.
                kettle.transform.DOKill();
                kettle.GetComponent<MySpriteDrag>().SetDefaultRotation();
                kettle.GetComponent<MySpriteDrag>().SetDefaultScale();
                kettle.GetComponent<MySpriteDrag>().enabled = false;
                kettle.GetComponent<PourTool>().DoPourIngredient();
            }
        }

        void PourCornMeal()
        {
            if (m_isPourCornmeal)
            {
                return;
            }

            m_isPourCornmeal = true;
            cornmeal.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            cornmeal.GetComponent<SpriteRenderer>().sortingOrder = 200;
            // Child sprites go to 201 so they stay above the box body at 200.
            SpriteRenderer[] sArr = cornmeal.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer child in sArr)
            {
                if (child.gameObject != cornmeal)
                {
                    child.sortingOrder = 201;
                }
            }


            GameObject go = null;

            // When the pour begins, the box swaps to another sprite through DynamicAsset's url.
            cornmeal.GetComponent<PourTool>().onPourBegin = () =>
            {
                cornmeal.GetComponent<DynamicAsset>().url = "2corn_flakes_cut/cornmeal_box1.png";
            };

            cornmeal.GetComponent<PourTool>().onPouring = () =>
            {
                cornmeal.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                cornmeal.GetComponent<SpriteRenderer>().sortingOrder = 40;

                AudioManager.Instance.PlayMusic(SoundConfig.Sound_pour_cereal);

                // Children are fetched again and set to 41, just above the box at 40, then fade
                // out over 3 s.
                sArr = cornmeal.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer child in sArr)
                {
                    if (child.gameObject != cornmeal)
                    {
                        child.sortingOrder = 41;
                        Sequence se = DOTween.Sequence();
                        se.Append(child.DOFade(0, 3));
                    }
                }
                go = Instantiate(Resources.Load("Prefab/PourPowder")) as GameObject;
                go.transform.SetParent(cornmeal.transform);
                // The trigger's localPosition is used as the particle's local position under the
                // same parent, so it matches the trigger only while the trigger is a direct child
                // of the box.
                go.transform.localPosition = (cornmeal.transform.Find("trigger")).transform.localPosition + new Vector3(0, 0, 0);

                go.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
                go.GetComponent<Particle2DSystem>().sortingOrder = 42;

                // The zero vector is passed to AddFood and recorded on Step2's pot, so both
                // containers use the same position.
                Vector2 v2 = new Vector2();
                pot.GetComponent<Container>().AddFood("2corn_flakes_cut/cornmeal0.png", null, true, false, 3, v2);
                Transform step2 = transform.parent.Find("Step2");


                Transform step2Pot = step2.Find("Pot");
                step2Pot.GetComponent<Container>().m_foodTextureArr.Add("2corn_flakes_cut/cornmeal0.png");
                step2Pot.GetComponent<Container>().m_foodTexturePos.Add(v2);
            };

            // Detaching the particles from the box lets them stay where they are. Destroying them
            // after 5 s gives them time to finish.
            cornmeal.GetComponent<PourTool>().onPourFinish = () =>
            {
                AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pour_cereal);

                go.transform.SetParent(cornmeal.transform.parent);

                go.GetComponent<Particle2DSystem>().Stop(false);
                if (go != null)
                {
                    Destroy(go, 5);
                }

                if (menuLayer)
                {
                    menuLayer.MakeFinish(MenuLayer.cornmeal500g);
                }
            };

            // Mirrors the water's onPourEnd and adds a voice line.
            cornmeal.GetComponent<PourTool>().onPourEnd = () =>
                               {
                                   m_isPourCornmealFinish = true;
                                   AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_nice);
                                   if (m_isPourWaterFinish && m_isPourCornmealFinish)
                                   {
                                       StepEnd();
                                   }
                               };

            cornmeal.transform.DOKill();
            cornmeal.GetComponent<MySpriteDrag>().SetDefaultRotation();
            cornmeal.GetComponent<MySpriteDrag>().SetDefaultScale();
            cornmeal.GetComponent<MySpriteDrag>().enabled = false;
            cornmeal.GetComponent<PourTool>().DoPourIngredient();
        }

        /// <summary>
        /// Overrides the base end behaviour and only moves on to step 2.
        /// </summary>
        protected override void StepEnd()
        {
            goStep(2);
        }
    }
}
