/*
 * Runs the step that moves the cooked cornmeal into the colander. The spatula and colander slide
 * in. Hovering the dragged spatula over the cornmeal plays a fixed animation. OnCornmealHover
 * reacts only to an object named "Spatula" through the cornmeal's PutLogic hover event and calls
 * Move. Move chains the spatula and cornmeal tweens in one sequence and calls StepEnd at its end,
 * and StepEnd sends the spatula back and starts step 6 once it has tweened back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Module2_CornmealScene
{
    public class Step5 : StepBase
    {
        public CanvasScaler canvas;
        // ==========外部节点==========
        // 火炉
        public GameObject pot;

        public GameObject spatula;
        public GameObject cornflake;
        public GameObject colander;
        private Vector3 m_pos = Vector3.zero;


        private void Start()
        {
            if (cornflake)
            {
                cornflake.GetComponent<PutLogic>().OnHoverEvent += OnCornmealHover;
                m_pos = cornflake.transform.position;
            }

            if (spatula && spatula.GetComponent<MySpriteDrag>())
            {
                spatula.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                spatula.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                spatula.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                // Stored before the spatula's Movein is called; the guide points from the spatula
                // to the pot.
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(spatula.transform.position, pot.transform.position, true);
                };
                Movein(spatula, 0.8f, 10);
            }

            if (colander)
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_slowly_move_corn_pancake);

                Movein(colander, 0.8f, -10);
            }
        }

        private void Update()
        {
        }

        private void OnCornmealHover(GameObject go)
        {
            switch (go.name)
            {
                case "Spatula":
                    Move();
                    break;
                default:
                    break;
            }
        }

        private void Move()
        {
            // Dragging is disabled first so the player cannot move the spatula during the scripted
            // sequence.
            spatula.GetComponent<MySpriteDrag>().enabled = false;
            Sequence sq = DOTween.Sequence();
            // Each Append waits for the one before it. The spatula moves to 3.5, 2.3 from the
            // cornmeal, switches to the item sorting layer, slides to 1.2, 2.3, and shakes for 0.5
            // seconds. The offsets use the cornmeal's position when Move is called.
            sq.Append(spatula.transform.DOMove(cornflake.transform.position + new Vector3(3.5f, 2.3f, 0), 1));
            sq.AppendCallback(() =>
            {
                spatula.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
            });
            sq.Append(spatula.transform.DOMove(cornflake.transform.position + new Vector3(1.2f, 2.3f, 0), 1));
            sq.AppendCallback(() => { AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out); });
            sq.Append(spatula.transform.DOShakePosition(0.5f, 0.8f));

            // The cornmeal jumps to a point above the colander, gets sorting order 120, then moves
            // onto it; this last offset is scaled by the canvas scaler's local scale times 100.
            sq.Append(cornflake.transform.DOJump(colander.transform.position + new Vector3(-1.2f, 3f, 0), 1, 1, 1));
            sq.AppendCallback(() => { cornflake.GetComponent<SpriteRenderer>().sortingOrder = 120; });
            sq.Append(cornflake.transform.DOMove(colander.transform.position + new Vector3(-1.2f * canvas.transform.localScale.x * 100, 1f * canvas.transform.localScale.y * 100, 0), 1));
            sq.AppendCallback(() =>
            {
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_great);
                StepEnd();
            });
        }

        protected override void StepEnd()
        {
            if (spatula != null)
            {
                // The handler is added before BackPosition so that the spatula's return tween
                // triggers step 6.
                spatula.GetComponent<MySpriteDrag>().OnTweenBackAction += (MySpriteDrag sd) =>
                {
                    goStep(6);
                };
                spatula.GetComponent<MySpriteDrag>().BackPosition();
            }
        }
    }
}
