/*
 * Runs a two-phase bacon frying step driven by hover events on the bacons. At start the bacons,
 * plate and draggable clip slide in. Hovering the clip over a bacon plays a tween sequence that
 * grips the bacon and carries it into the pot. When the second bacon lands, the clip and plate
 * slide out and baking begins. Update then advances a timer that fills a slider, swaps the bacon
 * sprites at quarter marks and lights stars. At full progress the clip and plate return and the
 * count resets. The same hovers then carry each bacon onto the plate, and the second placement
 * ends the step. A shared m_isMove flag lets only one grab sequence run at a time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Module3_FriedEggsScene
{
    public class Step7 : StepBase
    {
        public CanvasScaler referenceCanvas;
        public GameObject clip;
        public GameObject clipup;
        public GameObject pot;
        public GameObject gas;
        public GameObject fire;

        public GameObject bacon1;
        public GameObject bacon2;
        public GameObject plate;

        public GameObject progressSlider;
        private GameObject m_sliderStar1;
        private GameObject m_sliderStar2;
        private GameObject m_sliderStar3;

        /// <summary>
        /// Bake length in seconds. BakeProgress divides the accumulated m_BakeTimer by it and
        /// clamps the result at 1, so after 5 s the progress is 0.5 and the slider is half full.
        /// </summary>
        float m_BakeTotalTime = 10.0f;
        string m_clipDownOpen = "3FriedEggsBacon_cut/make3/clip1_down.png";
        string m_clipUpOpen = "3FriedEggsBacon_cut/make3/clip1_on.png";
        string m_clipDownClose = "3FriedEggsBacon_cut/make3/clip2_down.png";
        string m_clipUpClose = "3FriedEggsBacon_cut/make3/clip2_on.png";
        float m_BakeProcess = 0;
        float m_BakeTimer = 0;

        /// <summary>
        /// m_isMoveBacon1 and m_isMoveBacon2 mark a bacon already in the pot. The Ready pair opens
        /// the plate phase, and the MoveBack pair marks a bacon already on the plate. m_isMove
        /// stays true while any grab sequence runs, so a hover during it is ignored.
        /// </summary>
        bool m_isMoveBacon1 = false;
        bool m_isMoveBacon2 = false;
        bool m_isMoveBacon1Ready = false;
        bool m_isMoveBacon2Ready = false;
        bool m_isMoveBackBacon1 = false;
        bool m_isMoveBackBacon2 = false;
        bool m_isMove = false;
        bool m_isBakeFinish = false;
        bool m_isOnBake = false;

        /// <summary>
        /// One flag per sprite stage, so each threshold in BakeProgress swaps the sprite, lights
        /// its star and plays its sound just once.
        /// </summary>
        bool m_isBakeStep0 = false;
        bool m_isBakeStep1 = false;
        bool m_isBakeStep2 = false;
        bool m_isBakeStep3 = false;

        /// <summary>
        /// Set from the clip's and plate's positions in Start; StartMoveBack tweens both objects
        /// back to these points.
        /// </summary>
        Vector3 clipPos = Vector3.zero;
        Vector3 platePos = Vector3.zero;

        /// <summary>
        /// Counts grabs in the current phase. Each grab increments it before its sequence starts
        /// and reads it in the final callback, where 1 parks the clip and 2 closes the phase.
        /// StartMoveBack resets it to 0 so the plate phase counts from 1 again.
        /// </summary>
        int m_moveCount = 0;
        void Start()
        {
            if (bacon1) {

                // PutLogic hover events drive every bacon move; the handlers act only when the
                // hovering object is named "Clip".
                bacon1.GetComponent<PutLogic>().OnHoverEvent += OnBacon1Hover;
                Movein(bacon1, 0.8f, -10);
            }

            if (bacon2) {

                bacon2.GetComponent<PutLogic>().OnHoverEvent += OnBacon2Hover;
                Movein(bacon2, 0.8f, -10);
            }

            if (plate != null) {
                platePos = plate.transform.position;
                Movein(plate, 0.8f, -10);
            }

            if (clip != null && clipup != null) {
                clipPos = clip.transform.position;
                clip.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                clip.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                clip.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_it_time_fry_some_bacon);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_first_2bacon, 1f, 3);

                // The guide from the clip to the first bacon is stored in _moveinEndAction before
                // the clip's Movein call is made.
                _moveinEndAction = () => {

                    GuideManager.Instance.ShowGuideMove(clip.transform.position, bacon1.transform.position, true);
                };
                Movein(clip, 0.8f, 10);
            }

            // The slider must have children named Star1, Star2 and Star3, otherwise Find returns
            // null and reading gameObject throws. The stars and the slider stay hidden until
            // StartSaute's move-out action shows the slider.
            if (progressSlider != null && progressSlider.GetComponent<Slider>()) {
                m_sliderStar1 = progressSlider.transform.Find("Star1").gameObject;
                m_sliderStar2 = progressSlider.transform.Find("Star2").gameObject;
                m_sliderStar3 = progressSlider.transform.Find("Star3").gameObject;
                m_sliderStar1.SetActive(false);
                m_sliderStar2.SetActive(false);
                m_sliderStar3.SetActive(false);
                progressSlider.GetComponent<Slider>().normalizedValue = 0;
                progressSlider.SetActive(false);
            }

            // The next button leads to step 8.
            _nextButtonClick += nextButtonClick;
        }

        /// <summary>
        /// BakeProgress returns at once before baking starts and after it finishes, so it is safe
        /// to call every frame.
        /// </summary>
        void Update()
        {
            BakeProgress();
        }

        /// <summary>
        /// Each clip hover tries both the pot move and the plate move, and their guard flags pick
        /// which one, if any, runs. During the pot phase MoveBack1 returns because
        /// m_isMoveBacon1Ready is still false. Once bacon1 is in the pot, Move1 returns on
        /// m_isMoveBacon1.
        /// </summary>
        private void OnBacon1Hover(GameObject go) {
            switch (go.name) {
                case "Clip":
                    Move1();
                    MoveBack1();
                    break;
                default:
                    break;
            }
        }

        private void OnBacon2Hover(GameObject go) {
            switch (go.name) {
                case "Clip":
                    Move2();
                    MoveBack2();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Carries bacon1 into the pot as one 3.5 s sequence: a 1 s approach, a 1 s close-in, a 0.5
        /// s pause and a 1 s carry. Dragging is off for the whole run, and m_isMove blocks other
        /// grabs until the final callback clears it.
        /// </summary>
        void Move1() {
            if (m_isMoveBacon1) {
                return;
            }
            if (m_isMove) {
                return;
            }
            m_isMove = true;

            clip.GetComponent<MySpriteDrag>().enabled = false;

            Sequence seq = DOTween.Sequence();

            m_moveCount++;
            seq.Append(clip.transform.DOMove(bacon1.transform.position + new Vector3(1f, 0f, 0f), 1f));

            seq.AppendCallback(() => {
                // The sorting layer switches after the approach, before the clip closes on the
                // bacon.
                clip.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
            });

            seq.Append(clip.transform.DOMove(bacon1.transform.position + new Vector3(1.2f, 0.6f, 0f), 1f));

            seq.AppendCallback(() => {
                // The closed sprites show the grip, and the open sprites are restored when the
                // carry ends.
                clip.GetComponent<DynamicAsset>().url = m_clipDownClose;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpClose;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
            });

            seq.AppendInterval(0.5f);

            // Join moves the bacon and the clip together, so the clip keeps its (1.2, 0.6) offset
            // from the bacon. Bacon1 lands at pot y - 0.3 and the clip at pot y + 0.3.
            seq.Append(bacon1.transform.DOMove(pot.transform.position + new Vector3(0f, -0.3f, 0f), 1f));
            seq.Join(clip.transform.DOMove(pot.transform.position + new Vector3(1.2f, 0.3f, 0f), 1f));

            seq.AppendCallback(() => {
                clip.GetComponent<DynamicAsset>().url = m_clipDownOpen;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpOpen;
                m_isMoveBacon1 = true;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);

                // After the first grab the clip tweens to the fixed point (1.5, 2), and dragging
                // comes back only when it arrives. After the second grab, frying starts instead
                // and dragging stays off.
                if (m_moveCount == 1) {
                    clip.transform.DOMove(new Vector3(1.5f, 2f, 0f), 1f).OnComplete(() => {
                        clip.GetComponent<MySpriteDrag>().enabled = true;
                    });
                }

                if (m_moveCount == 2) {
                    StartSaute();
                }

                m_isMove = false;
            });
        }

        /// <summary>
        /// Same sequence as Move1 but for bacon2, which lands higher in the pot. The bacon stops at
        /// pot y + 0.5 and the clip at y + 1.1, still 0.6 above the bacon.
        /// </summary>
        void Move2() {
            if (m_isMoveBacon2) {
                return;
            }
            if (m_isMove) {
                return;
            }
            m_isMove = true;

            clip.GetComponent<MySpriteDrag>().enabled = false;

            Sequence seq = DOTween.Sequence();

            m_moveCount++;
            seq.Append(clip.transform.DOMove(bacon2.transform.position + new Vector3(1f, 0f, 0f), 1f));


            seq.AppendCallback(() => {
                clip.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
            });

            seq.Append(clip.transform.DOMove(bacon2.transform.position + new Vector3(1.2f, 0.6f, 0f), 1f));

            seq.AppendCallback(() => {
                clip.GetComponent<DynamicAsset>().url = m_clipDownClose;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpClose;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
            });

            seq.AppendInterval(0.5f);

            seq.Append(bacon2.transform.DOMove(pot.transform.position + new Vector3(0f, 0.5f, 0f), 1f));
            seq.Join(clip.transform.DOMove(pot.transform.position + new Vector3(1.2f, 1.1f, 0f), 1f));

            seq.AppendCallback(() => {
                clip.GetComponent<DynamicAsset>().url = m_clipDownOpen;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpOpen;
                m_isMoveBacon2 = true;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_liquid_hit);

                if (m_moveCount == 1) {
                    clip.transform.DOMove(new Vector3(1.5f, 2f, 0f), 1f).OnComplete(() => {
                        // Only this park path raises the clip's sortingOrder to 15.
                        clip.GetComponent<SpriteRenderer>().sortingOrder = 15;
                        clip.GetComponent<MySpriteDrag>().enabled = true;
                    });
                }

                if (m_moveCount == 2) {
                    StartSaute();
                }

                m_isMove = false;
            });
        }

        /// <summary>
        /// Runs only when the clip exists. The clip and the plate slide out. The stored
        /// _moveoutEndAction shows the slider, starts an endless 1 s gas alpha yoyo and the fire,
        /// and sets m_isOnBake, which lets BakeProgress advance.
        /// </summary>
        private void StartSaute() {

            if (clip) {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_talented);
                _moveoutEndAction = () => {
                    if (progressSlider) {
                        progressSlider.SetActive(true);
                    }
                    if (gas) {
                        gas.GetComponent<SpriteRenderer>().DOFade(1f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                    }
                    if (fire) {
                        fire.SetActive(true);
                    }
                    m_isOnBake = true;
                };
                if (menuLayer) {

                    menuLayer.MakeFinish(MenuLayer.bacon20g);
                }
                Moveout(clip, 0.8f, false, 10);
                Moveout(plate, 0.8f, false, -10);
            }
        }

        /// <summary>
        /// m_BakeTimer is added at the end of the frame, so each frame shows the time gathered up
        /// to the previous frame. On the first baking frame the progress is 0, and stage 0 sets the
        /// raw sprite and starts the frying loop.
        /// </summary>
        void BakeProgress() {
            if (m_isBakeFinish) {
                return;
            }
            if (m_isOnBake) {

                m_BakeProcess = (m_BakeTimer / m_BakeTotalTime) >= 1.0f ? 1.0f : (m_BakeTimer / m_BakeTotalTime);

                if (progressSlider != null && progressSlider.GetComponent<Slider>()) {
                    progressSlider.GetComponent<Slider>().normalizedValue = m_BakeProcess;
                }

                // At full progress m_isBakeFinish stops all further updates. The gas tween is
                // killed before the gas is hidden, because its loop never ends on its own.
                if (m_BakeProcess >= 1.0f) {
                    m_isBakeFinish = true;
                    m_isOnBake = false;
                    if (gas) {
                        gas.GetComponent<SpriteRenderer>().DOKill();
                        gas.SetActive(false);
                    }
                    if (fire) {
                        fire.SetActive(false);
                    }
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding);
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_frying_food);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_great);

                    if (progressSlider) {
                        progressSlider.SetActive(false);
                    }

                    string baconP = "3FriedEggsBacon_cut/make3/bacon5_1.png";
                    string baconOP = "3FriedEggsBacon_cut/make3/bacon5_1_oil.png";

                    string baconN = "3FriedEggsBacon_cut/make3/bacon5_2.png";
                    string baconON = "3FriedEggsBacon_cut/make3/bacon5_2_oil.png";

                    // Each oil child gets its final sprite and is then moved under the bacon's
                    // parent, so it stays in the pot when the bacon is carried to the plate.
                    bacon1.GetComponent<DynamicAsset>().url = baconP;
                    bacon1.transform.Find("oil").GetComponent<DynamicAsset>().url = baconOP;
                    bacon1.transform.Find("oil").SetParent(bacon1.transform.parent);

                    bacon2.GetComponent<DynamicAsset>().url = baconN;
                    bacon2.transform.Find("oil").GetComponent<DynamicAsset>().url = baconON;
                    bacon2.transform.Find("oil").SetParent(bacon2.transform.parent);

                    // StartMoveBack opens the plate phase once the sprites are set.
                    StartMoveBack();

                } else {
                    // Thresholds are checked from highest to lowest, each behind its own flag.
                    // With the 10 s total, they fire at 2.5 s, 5 s and 7.5 s. Each lights its
                    // star, if found, and gives both bacons the next sprite.
                    if (m_BakeProcess >= 0.75f && !m_isBakeStep3) {
                        if (m_sliderStar3 != null) {
                            m_sliderStar3.SetActive(true);
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                        }
                        string baconN = "3FriedEggsBacon_cut/make3/bacon4.png";
                        bacon1.GetComponent<DynamicAsset>().url = baconN;
                        bacon2.GetComponent<DynamicAsset>().url = baconN;
                        AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_your_bacon_will_ready);
                        m_isBakeStep3 = true;
                    }

                    if (m_BakeProcess >= 0.5f && !m_isBakeStep2) {
                        if (m_sliderStar2 != null) {
                            m_sliderStar2.SetActive(true);
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                        }
                        string baconN = "3FriedEggsBacon_cut/make3/bacon3.png";
                        bacon1.GetComponent<DynamicAsset>().url = baconN;
                        bacon2.GetComponent<DynamicAsset>().url = baconN;
                        m_isBakeStep2 = true;
                    }

                    if (m_BakeProcess >= 0.25f && !m_isBakeStep1) {
                        if (m_sliderStar1 != null) {
                            m_sliderStar1.SetActive(true);
                            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
                        }
                        string baconN = "3FriedEggsBacon_cut/make3/bacon2.png";
                        bacon1.GetComponent<DynamicAsset>().url = baconN;
                        bacon2.GetComponent<DynamicAsset>().url = baconN;
                        m_isBakeStep1 = true;
                    }

                    if (m_BakeProcess >= 0f && !m_isBakeStep0) {
                        string baconN = "3FriedEggsBacon_cut/make3/bacon1.png";
                        bacon1.GetComponent<DynamicAsset>().url = baconN;
                        bacon2.GetComponent<DynamicAsset>().url = baconN;
                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_frying_food);
                        m_isBakeStep0 = true;
                    }

                    // Increment comes after the checks, as described above, so the stages trail
                    // the clock by one frame.
                    m_BakeTimer += Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// Clip and plate are reactivated and tween back to their start points over 0.8 s, with
        /// drag and touch off while they move. Only the plate's callback resets m_moveCount and
        /// sets both ready flags. So plate moves open only after the plate arrives, and only if a
        /// plate exists.
        /// </summary>
        void StartMoveBack() {
            if (clip) {
                clip.SetActive(true);
                disableDrag(clip);
                disableTouch(clip);
                Sequence seq = DOTween.Sequence();
                seq.Append(clip.transform.DOMove(clipPos, 0.8f).SetEase(Ease.InOutBack));
                seq.AppendCallback(() => {
                    enableDrag(clip);
                    enableTouch(clip);
                });
            }

            if (plate) {
                plate.SetActive(true);
                disableDrag(plate);
                disableTouch(plate);
                Sequence seq = DOTween.Sequence();
                seq.Append(plate.transform.DOMove(platePos, 0.8f).SetEase(Ease.InOutBack));
                seq.AppendCallback(() => {
                    enableDrag(plate);
                    enableTouch(plate);
                    m_moveCount = 0;
                    m_isMoveBacon1Ready = true;
                    m_isMoveBacon2Ready = true;
                });
            }
        }

        /// <summary>
        /// Mirrors Move1 but ends on the plate. The clip approaches from 1.5 above bacon1, grips
        /// it, and carries it to the plate's centre with the clip 0.6 above. The second completion
        /// in this phase calls StepEnd.
        /// </summary>
        void MoveBack1() {
            if (!m_isMoveBacon1Ready) {
                return;
            }
            if (m_isMoveBackBacon1) {
                return;
            }
            if (m_isMove) {
                return;
            }
            m_isMove = true;

            clip.GetComponent<MySpriteDrag>().enabled = false;

            Sequence seq = DOTween.Sequence();

            m_moveCount++;
            // This approach point sits above the bacon, where Move1 uses a point level with it.
            seq.Append(clip.transform.DOMove(bacon1.transform.position + new Vector3(1f, 1.5f, 0f), 1f));

            seq.AppendCallback(() => {
                clip.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
            });

            seq.Append(clip.transform.DOMove(bacon1.transform.position + new Vector3(1.2f, 0.6f, 0f), 1f));

            seq.AppendCallback(() => {
                clip.GetComponent<DynamicAsset>().url = m_clipDownClose;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpClose;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
            });

            seq.AppendInterval(0.5f);

            seq.Append(bacon1.transform.DOMove(plate.transform.position + new Vector3(0f, 0f, 0f), 1f));
            seq.Join(clip.transform.DOMove(plate.transform.position + new Vector3(1.2f, 0.6f, 0f), 1f));

            seq.AppendCallback(() => {
                clip.GetComponent<DynamicAsset>().url = m_clipDownOpen;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpOpen;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
                m_isMoveBackBacon1 = true;

                if (m_moveCount == 1) {
                    clip.transform.DOMove(new Vector3(1.5f, 2f, 0f), 1f).OnComplete(() => {
                        clip.GetComponent<MySpriteDrag>().enabled = true;
                    });
                }

                if (m_moveCount == 2) {
                    StepEnd();
                }

                m_isMove = false;
            });
        }

        /// <summary>
        /// Mirrors MoveBack1 for bacon2. The bacon lands 0.3 above the plate's centre and the clip
        /// 0.9, keeping the same 0.6 gap.
        /// </summary>
        void MoveBack2() {
            if (!m_isMoveBacon2Ready) {
                return;
            }
            if (m_isMoveBackBacon2) {
                return;
            }
            if (m_isMove) {
                return;
            }
            m_isMove = true;

            clip.GetComponent<MySpriteDrag>().enabled = false;

            Sequence seq = DOTween.Sequence();

            m_moveCount++;
            seq.Append(clip.transform.DOMove(bacon2.transform.position + new Vector3(1f, 1.5f, 0f), 1f));


            seq.AppendCallback(() => {
                clip.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
            });

            seq.Append(clip.transform.DOMove(bacon2.transform.position + new Vector3(1.2f, 0.6f, 0f), 1f));

            seq.AppendCallback(() => {
                clip.GetComponent<DynamicAsset>().url = m_clipDownClose;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpClose;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
            });

            seq.AppendInterval(0.5f);

            seq.Append(bacon2.transform.DOMove(plate.transform.position + new Vector3(0f, 0.3f, 0f), 1f));
            seq.Join(clip.transform.DOMove(plate.transform.position + new Vector3(1.2f, 0.9f, 0f), 1f));

            seq.AppendCallback(() => {
                clip.GetComponent<DynamicAsset>().url = m_clipDownOpen;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpOpen;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
                m_isMoveBackBacon2 = true;

                if (m_moveCount == 1) {
                    clip.transform.DOMove(new Vector3(1.5f, 2f, 0f), 1f).OnComplete(() => {
                        clip.GetComponent<MySpriteDrag>().enabled = true;
                    });
                }
                if (m_moveCount == 2) {
                    StepEnd();
                }

                m_isMove = false;
            });
        }

        /// <summary>
        /// Fire is turned off and dragging disabled. The clip slides to x = 10 over 0.8 s and is
        /// then destroyed. base.StepEnd runs from that completion callback, so it is reached only
        /// when the clip is not null.
        /// </summary>
        protected override void StepEnd() {
            
            if (fire != null) {
                fire.SetActive(false);
            }
            if (clip != null) {
                clip.GetComponent<MySpriteDrag>().enabled = false;
                clip.transform.DOMove(new Vector3(10f, 0f, 0f), 0.80f).OnComplete(() => {
                    Destroy(clip);
                    base.StepEnd();
                });
            }

        }

        /// <summary>
        /// Registered on _nextButtonClick in Start.
        /// </summary>
        void nextButtonClick() {
            goStep(8);
        }
    }
}
