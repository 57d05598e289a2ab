/*
 * Runs a step where the player drags the clip sprite onto each of two bacon strips, and each hover
 * starts a tween sequence that grips the strip and carries it onto the big plate. Start passes
 * selectMold on to Step9, places one or two fried eggs according to the mold, slides the bacon,
 * plate and clip in, and shows a drag guide. Move1 and Move2 share m_isMove as a lock and
 * m_moveCount as progress: the first finished carry re-enables dragging, and the second calls
 * StepEnd, which moves the plate and clip out before the base StepEnd. The next button tells Step9
 * which bacon strip is drawn on top.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Module3_FriedEggsScene
{
    public class Step8 : StepBase
    {
        public CanvasScaler referenceCanvas;

        /// <summary>
        /// 前一界面选择的Mold
        /// </summary>
        public int selectMold;

        /// <summary>
        /// 夹子
        /// </summary>
        public GameObject clip;

        public GameObject clipup;

        /// <summary>
        /// Each strip raises OnHoverEvent through its PutLogic when something hovers over it, which
        /// is how a carry starts.
        /// </summary>
        public GameObject bacon1;
        public GameObject bacon2;

        public GameObject plate;
        public GameObject bigPlate;
        public GameObject friedegg1;
        public GameObject friedegg2;

        /// <summary>
        /// Set at the end of a carry so that each strip is carried only once.
        /// </summary>
        bool m_isMoveBacon1 = false;
        bool m_isMoveBacon2 = false;

        string m_clipDownOpen = "3FriedEggsBacon_cut/make3/clip1_down.png";//张开
        string m_clipUpOpen = "3FriedEggsBacon_cut/make3/clip1_on.png";//张开
        string m_clipDownClose = "3FriedEggsBacon_cut/make3/clip2_down.png";//闭合
        string m_clipUpClose = "3FriedEggsBacon_cut/make3/clip2_on.png";//闭合

        /// <summary>
        /// m_moveCount is raised when a carry starts and read in its final callback, so it reads 1
        /// for the first carry and 2 for the second; m_isMove stops a second carry from starting
        /// while one is running.
        /// </summary>
        int m_moveCount = 0;
        bool m_isMove = false;
        // Use this for initialization
        void Start()
        {
            //指定下一步
            transform.parent.Find("Step9").GetComponent<Step9>().selectMold = selectMold;

            //Food
            string food2Path = "3FriedEggsBacon_cut/make2/" + selectMold + ".png";
            // Mold values up to 4 show two eggs that use the same image; higher values show one
            // egg, and friedegg2 keeps its old url but is hidden below.
            if (selectMold <= 4)//Normal蛋
            {
                friedegg1.GetComponent<DynamicAsset>().url = food2Path;
                friedegg2.GetComponent<DynamicAsset>().url = food2Path;
            }
            else//Eggshape蛋
            {
                friedegg1.GetComponent<DynamicAsset>().url = food2Path;
            }

            if (selectMold <= 4)//Normal蛋
            {
                // The eggs sit at x = ±100 × canvas scale x and at 50 × canvas scale y above the
                // plate; with a scale of 0.01 that is x = ±1, 0.5 above the plate centre. Step9
                // uses the same formula so the layout matches.
                friedegg1.transform.position = new Vector3(-1 * referenceCanvas.transform.localScale.x * 100, bigPlate.transform.position.y + 0.5f * referenceCanvas.transform.localScale.y * 100, 0);
                friedegg2.transform.position = new Vector3(1 * referenceCanvas.transform.localScale.x * 100, bigPlate.transform.position.y + 0.5f * referenceCanvas.transform.localScale.y * 100, 0);
                friedegg1.SetActive(true);
                friedegg2.SetActive(true);
            }
            else//Eggshape蛋
            {
                // The single egg is centred at x 0, 40 × canvas scale y above the plate.
                friedegg1.transform.position = new Vector3(0, bigPlate.transform.position.y + 0.4f * referenceCanvas.transform.localScale.y * 100, 0);
                friedegg1.SetActive(true);
                friedegg2.SetActive(false);
            }

            //培根
            if (bacon1)
            {
                bacon1.GetComponent<PutLogic>().OnHoverEvent += OnBacon1Hover;
                Movein(bacon1, 0.8f, -10);
            }
            if (bacon2)
            {
                bacon2.GetComponent<PutLogic>().OnHoverEvent += OnBacon2Hover;
                Movein(bacon2, 0.8f, -10);
            }

            //盘子
            if (plate)
            {
                Movein(plate, 0.8f, -10);
            }

            //夹
            if (clip && clipup)
            {
                clip.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                clip.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                clip.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                // Set before Movein(clip, ...) is called; the guide points from the clip to
                // bacon1, so bacon1 must be assigned.
                _moveinEndAction=delegate() {
                    GuideManager.Instance.ShowGuideMove(clip.transform.position, bacon1.transform.position);
                };
                Movein(clip, 0.8f, 10);
            }

            _nextButtonClick += nextButtonClick;
        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnBacon1Hover(GameObject go)
        {
            switch (go.name)
            {
                // Only an object named exactly "Clip" starts a carry; any other hovering object is
                // ignored.
                case "Clip":
                    Move1();
                    break;
                default:
                    break;
            }
        }

        void OnBacon2Hover(GameObject go)
        {
            switch (go.name)
            {
                case "Clip":
                    Move2();
                    break;
                default:
                    break;
            }
        }

        void Move1()
        {
            // Returns early if this strip is already on the plate or another carry is still
            // running.
            if (m_isMoveBacon1)
                return;
            if (m_isMove)
                return;
            m_isMove = true;

            // Dragging stays off during the tweens so the player cannot pull the clip away
            // mid-carry.
            clip.GetComponent<MySpriteDrag>().enabled = false;

            Sequence seq = DOTween.Sequence();
            m_moveCount++;

            // Timeline: 1 s to the strip, 1 s to the grip point, close, 0.5 s hold, then 1 s while
            // the strip and clip move together, which is about 3.5 s in total.
            seq.Append(clip.transform.DOMove(bacon1.transform.position + new Vector3(1, 0, 0), 1.0f));
            seq.AppendCallback(delegate ()
            {
                clip.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
            });
            seq.Append(clip.transform.DOMove(bacon1.transform.position + new Vector3(1.2f, 0.6f, 0), 1.0f));
            seq.AppendCallback(delegate ()
            {
                clip.GetComponent<DynamicAsset>().url = m_clipDownClose;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpClose;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
            });
            seq.AppendInterval(0.5f);
            // Strip and clip end with the same (1.2, 0.6) offset they had at the grip; for a
            // normal egg the strip lands at plate (0, -0.8) and the clip at (1.2, -0.2).
            if (selectMold <= 4)//Normal蛋
            {
                seq.Append(bacon1.transform.DOMove(bigPlate.transform.position + new Vector3(0, -0.8f, 0), 1.0f));
                seq.Join(clip.transform.DOMove(bigPlate.transform.position + new Vector3(1.2f, -0.2f, 0), 1.0f));
            }
            else//Eggshape蛋
            {
                seq.Append(bacon1.transform.DOMove(bigPlate.transform.position + new Vector3(0, -0.7f, 0), 1.0f));
                seq.Join(clip.transform.DOMove(bigPlate.transform.position + new Vector3(1.2f, -0.1f, 0), 1.0f));
            }
            seq.AppendCallback(delegate ()
            {
                clip.GetComponent<DynamicAsset>().url = m_clipDownOpen;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpOpen;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
                if (selectMold > 4)//Eggshape蛋
                {
                    // On the egg shape both strips land in the same spot, and this one is tilted
                    // -15° while bacon2 is tilted +15°; Step9 repeats these positions and angles.
                    bacon1.transform.Rotate(new Vector3(0, 0, 1), -15);
                }
                m_isMoveBacon1 = true;
                // After the first carry the clip returns to (1.5, 2) and dragging comes back on.
                // Only when bacon1 goes first does bacon2's sortingOrder become 40, which affects
                // the comparison nextButtonClick sends to Step9.
                if (m_moveCount == 1)
                {
                    clip.transform.DOMove(new Vector3(1.5f, 2, 0), 1.0f).OnComplete(delegate ()
                    {
                        bacon2.GetComponent<SpriteRenderer>().sortingOrder = 40;
                        clip.GetComponent<SpriteRenderer>().sortingOrder = 35;
                        clip.GetComponent<MySpriteDrag>().enabled = true;
                    });

                }
                if (m_moveCount == 2)
                {
                    StepEnd();
                }
                // Cleared last, so a hover over the other strip can start the next carry; after a
                // first carry, dragging is still off until the 1 s return move ends.
                m_isMove = false;
            });
        }

        void Move2()
        {
            if (m_isMoveBacon2)
                return;
            if (m_isMove)
                return;
            m_isMove = true;

            clip.GetComponent<MySpriteDrag>().enabled = false;

            Sequence seq = DOTween.Sequence();
            m_moveCount++;

            seq.Append(clip.transform.DOMove(bacon2.transform.position + new Vector3(1, 0, 0), 1.0f));
            seq.AppendCallback(delegate ()
            {
                clip.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
            });
            seq.Append(clip.transform.DOMove(bacon2.transform.position + new Vector3(1.2f, 0.6f, 0), 1.0f));
            seq.AppendCallback(delegate ()
            {
                clip.GetComponent<DynamicAsset>().url = m_clipDownClose;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpClose;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
            });
            seq.AppendInterval(0.5f);
            if (selectMold <= 4)//Normal蛋
            {
                // For a normal egg bacon2 lands higher than bacon1, at plate (0, -0.3), with the
                // clip at (1.2, 0.3).
                seq.Append(bacon2.transform.DOMove(bigPlate.transform.position + new Vector3(0, -0.3f, 0), 1.0f));
                seq.Join(clip.transform.DOMove(bigPlate.transform.position + new Vector3(1.2f, 0.3f, 0), 1.0f));
            }
            else//Eggshape蛋
            {
                seq.Append(bacon2.transform.DOMove(bigPlate.transform.position + new Vector3(0, -0.7f, 0), 1.0f));
                seq.Join(clip.transform.DOMove(bigPlate.transform.position + new Vector3(1.2f, -0.1f, 0), 1.0f));
            }
            seq.AppendCallback(delegate ()
            {
                clip.GetComponent<DynamicAsset>().url = m_clipDownOpen;
                clipup.GetComponent<DynamicAsset>().url = m_clipUpOpen;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
                if (selectMold > 4)//Eggshape蛋
                {
                    bacon2.transform.Rotate(new Vector3(0, 0, 1), 15);
                }
                m_isMoveBacon2 = true;
                if (m_moveCount == 1)
                {
                    clip.transform.DOMove(new Vector3(1.5f, 2, 0), 1.0f).OnComplete(delegate ()
                    {
                        // After bacon2 goes first, the clip's order is set to 27 instead, and the
                        // bacon orders stay as they were.
                        clip.GetComponent<SpriteRenderer>().sortingOrder = 27;
                        clip.GetComponent<MySpriteDrag>().enabled = true;
                    });

                }
                if (m_moveCount == 2)
                {
                    StepEnd();
                }
                m_isMove = false;
            });
        }


        /// <summary>
        /// The plate slides out, the clip is locked and sent to x = 10 over 0.8 s, then destroyed;
        /// base.StepEnd runs from that tween's completion, so it comes 0.8 s later and only when
        /// clip is set.
        /// </summary>
        protected override void StepEnd()
        {
            if (plate != null)
            {
                Moveout(plate, 0.8f, true, -10);
            }
            if (clip != null)
            {
                clip.GetComponent<MySpriteDrag>().enabled = false;
                clip.transform.DOMove(new Vector3(10, 0, 0), 0.8f).OnComplete(()=> {

                    GameObject.Destroy(clip);
                    base.StepEnd();
                });
            }
        }

        void nextButtonClick()
        {

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_clock_claps);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_voila_cant_wait_to_try);

            // isFront is true only when bacon1's order is strictly greater; equal orders give
            // false, and Step9 then swaps its strips' orders.
            transform.parent.Find("Step9").GetComponent<Step9>().isFront = bacon1.GetComponent<SpriteRenderer>().sortingOrder > bacon2.GetComponent<SpriteRenderer>().sortingOrder;

            goStep(9);
        }
    }
}
