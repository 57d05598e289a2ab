/*
 * Runs a fried-egg step in which the player drags a shovel onto one or two fried eggs so that each
 * egg is carried to a plate. Start copies selectMold to the sibling Step8, uses selectMold to
 * choose one or two eggs and their sprite path, places the eggs over the pot and hooks hover
 * handlers that call Move1 or Move2 when the shovel is over an egg. Each Move plays a DOTween
 * sequence and increases the shared m_moveCount. Its final callback reads that count to decide
 * whether to hand the shovel back or call StepEnd. StepEnd slides the shovel away, destroys it and
 * then runs the base step end.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Module3_FriedEggsScene
{
    public class Step6 : StepBase
    {
        public CanvasScaler referenceCanvas;
        public int selectMold;
        public GameObject shovel, pot, friedegg1, friedegg2, plate;

        /// <summary>
        /// Counts moves that have started. It rises at the start of each Move, not at the end, so
        /// each final callback compares it with 1 or 2 to tell the first egg from the second.
        /// </summary>
        private int m_moveCount;

        /// <summary>
        /// These flags are set only when a move's sequence has finished. After that, further hovers
        /// on the same egg are ignored.
        /// </summary>
        private bool m_isMoveEgg1;
        private bool m_isMoveEgg2;

        private void Start()
        {
            // Expects a sibling object named "Step8" that carries a Step8 component.
            transform.parent.Find("Step8")
                .GetComponent<Step8>().selectMold = selectMold;

            if (friedegg1)
            {
                // Only a hovering object named "Shovel" starts the move. Any other object does
                // nothing.
                friedegg1.GetComponent<PutLogic>().OnHoverEvent += (go) =>
                {
                    switch (go.name)
                    {
                        case "Shovel":
                            Move1();
                            break;
                    }
                };
                // The egg stays hidden until its sprite and position are set below.
                friedegg1.SetActive(false);
            }
            if (friedegg2)
            {
                friedegg2.GetComponent<PutLogic>().OnHoverEvent += (go) =>
                {
                    switch (go.name)
                    {
                        case "Shovel":
                            Move2();
                            break;
                    }
                };
                friedegg2.SetActive(false);
            }


            // For example, selectMold 3 gives "3FriedEggsBacon_cut/make2/3.png", and both eggs get
            // the same sprite.
            string spriteName = "3FriedEggsBacon_cut/make2/" + selectMold + ".png";
            // Molds up to 4 use two eggs. Molds 5 and above use only friedegg1.
            if (selectMold <= 4)
            {
                friedegg1.GetComponent<DynamicAsset>().url = spriteName;
                friedegg2.GetComponent<DynamicAsset>().url = spriteName;
            }
            else
            {
                friedegg1.GetComponent<DynamicAsset>().url = spriteName;
            }


            if (selectMold <= 4)
            {
                // The x offset of ±100 is scaled by the canvas local scale. With a scale of 0.01
                // the eggs sit at x = -1 and x = +1, raised by 0.3 above the pot.
                friedegg1.transform.position = new Vector3(
                    -1 * referenceCanvas.transform.localScale.x * 100,
                    pot.transform.position.y + 0.3f * referenceCanvas.transform.localScale.y * 100,
                    0);
                friedegg2.transform.position = new Vector3(
                    1 * referenceCanvas.transform.localScale.x * 100,
                    pot.transform.position.y + 0.3f * referenceCanvas.transform.localScale.y * 100,
                    0);

                friedegg1.SetActive(true);
                friedegg2.SetActive(true);
            }
            else
            {
                // The single egg is centred at x = 0, at the pot's height.
                friedegg1.transform.position = new Vector3(
                    0,
                    pot.transform.position.y,
                    0);

                friedegg1.SetActive(true);
                friedegg2.SetActive(false);
            }

            if (shovel)
            {
                shovel.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                shovel.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                shovel.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);

                // Runs when the shovel has finished moving in, and points the guide from the
                // shovel to the first egg.
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(shovel.transform.position, friedegg1.transform.position);
                };
                Movein(shovel);


            }

            if (plate)
            {
                Movein(plate, 0.8f, -10);
            }

            _nextButtonClick += nextButtonClick;
        }



        void Update()
        {

        }

        void Move1()
        {
            if (m_isMoveEgg1)
            {
                return;
            }
            // Dragging stays off while the tween runs, so the player can't pull the shovel away
            // mid-animation.
            shovel.GetComponent<MySpriteDrag>().enabled = false;
            Sequence seq = DOTween.Sequence();
            m_moveCount++;
            seq
                .Append(shovel.transform.DOMove(friedegg1.transform.position + new Vector3(2f, 2f), 1))
                .AppendCallback(() =>
                {
                    // Once the shovel is above the egg, it switches to itemsortingLayerName before
                    // it slides under the egg.
                    shovel.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                })
                .Append(shovel.transform.DOMove(friedegg1.transform.position + new Vector3(1.2f, 0.6f), 1))
                .Append(shovel.transform.DOShakePosition(0.5f, 0.8f))
                ;
            // With two eggs, egg1 lands 0.8 left of the plate centre, matching egg2's 0.8 to the
            // right. A single egg lands at the centre.
            if (selectMold <= 4)
            {
                seq
                    .Append(friedegg1.transform.DOMove(plate.transform.position + new Vector3(-0.8f, 0), 1))
                    .Join(shovel.transform.DOMove(plate.transform.position + new Vector3(0.4f, 0.6f), 1))
                    ;
            }
            else
            {
                seq
                    .Append(friedegg1.transform.DOMove(plate.transform.position, 1))
                    .Join(shovel.transform.DOMove(plate.transform.position + new Vector3(1.2f, 0.6f), 1))
                    ;
            }

            seq.AppendCallback(() =>
            {
                m_isMoveEgg1 = true;
                // A count of 1 means this is the first egg. With one egg the step ends here.
                // Otherwise the shovel parks at (1.5, 2) and is draggable again for the second
                // egg.
                if (m_moveCount == 1)
                {
                    if (selectMold >= 5)
                    {
                        StepEnd();
                    }
                    else
                    {
                        shovel.transform.DOMove(new Vector3(1.5f, 2f, 0f), 1).OnComplete(() =>
                        {
                            shovel.GetComponent<MySpriteDrag>().enabled = true;
                        });
                    }

                }
                // The second finished move always ends the step.
                if (m_moveCount == 2)
                {
                    StepEnd();
                }
            });
        }
        void Move2()
        {
            if (m_isMoveEgg2)
            {
                return;
            }
            shovel.GetComponent<MySpriteDrag>().enabled = false;
            Sequence seq = DOTween.Sequence();
            m_moveCount++;
            seq
                .Append(shovel.transform.DOMove(friedegg2.transform.position + new Vector3(2f, 2f), 1))
                .AppendCallback(() =>
                {
                    shovel.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                })
                .Append(shovel.transform.DOMove(friedegg2.transform.position + new Vector3(1.2f, 0.6f), 1))
                .Append(shovel.transform.DOShakePosition(0.5f, 0.8f))
                .Append(friedegg2.transform.DOMove(plate.transform.position + new Vector3(0.8f, 0), 1))
                .Join(shovel.transform.DOMove(plate.transform.position + new Vector3(2f, 0.6f), 1))
                ;
            // Same decision as in Move1, shared through m_moveCount, so the eggs may be moved in
            // either order.
            seq.AppendCallback(() =>
            {
                m_isMoveEgg2 = true;
                if (m_moveCount == 1)
                {
                    if (selectMold >= 5)
                    {
                        StepEnd();
                    }
                    else
                    {
                        shovel.transform.DOMove(new Vector3(1.5f, 2f, 0f), 1).OnComplete(() =>
                        {
                            // Unlike Move1, this branch also sets the shovel's sortingOrder to 135
                            // before it is handed back.
                            shovel.GetComponent<SpriteRenderer>().sortingOrder = 135;
                            shovel.GetComponent<MySpriteDrag>().enabled = true;
                        });
                    }
                }
                if (m_moveCount == 2)
                {
                    StepEnd();
                }

            });
        }

        /// <summary>
        /// base.StepEnd runs only after the shovel's exit tween completes. When shovel is null,
        /// base.StepEnd is not called.
        /// </summary>
        protected override void StepEnd()
        {
            if (shovel != null)
            {
                shovel.GetComponent<MySpriteDrag>().enabled = false;
                // Slides the shovel to x = 10 over 0.8 seconds with an InOutBack ease, then
                // destroys it.
                shovel.transform.DOMoveX(10, 0.8f).SetEase(Ease.InOutBack).OnComplete(() =>
                {
                    Destroy(shovel);
                    base.StepEnd();
                });
            }
        }

        void nextButtonClick()
        {
            // The next button jumps straight to step index 7.
            goStep(7);
        }


    }
}
