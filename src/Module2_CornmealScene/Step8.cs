/*
 * Runs the step where the player drags a milk carton onto the bowl of cornflakes. Start hooks the
 * carton's drag events, plays voice lines, slides the carton in and shows a drag guide to the
 * bowl. When the bowl's hover reports the carton, PourMilk locks dragging and drives the PourTool
 * stages. Those stages grow a milk stream sized from the canvas scale, fill the bowl, play crumb
 * particles, then shrink the stream and mark the menu item done. The pour's end ends the step; the
 * next button plays a voice line and goes to step 9.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Module2_CornmealScene
{
    public class Step8 : StepBase
    {
        public GameObject bowl;

        public CanvasScaler referenceCanvas;

        public GameObject milk;

        /// <summary>
        /// Guards PourMilk so hovering again during or after the pour does nothing.
        /// </summary>
        bool m_isPourMilk;

        bool m_isPourMilkFinish;

        private void Start()
        {
            if (milk && milk.GetComponent<MySpriteDrag>())
            {
                milk.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                milk.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                milk.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_300milk);

                // Set before Movein so the guide from carton to bowl only appears after the carton
                // has slid in.
                _moveinEndAction = delegate
                {
                    GuideManager.Instance.ShowGuideMove(milk.transform.position, bowl.transform.position);
                };
                Movein(milk, 0.8f, 10f);
            }

            // The bowl's hover event starts the pour for the carton only, matched by its object
            // name.
            bowl.GetComponent<PourLogic>().OnHoverEvent += OnBowlHover;

            _nextButtonClick += nextButtonClick;
        }

        private void Update()
        {
        }

        private void OnBowlHover(GameObject go)
        {
            switch (go.name)
            {
                case "Milk":
                    PourMilk();
                    break;
                default:
                    break;
            }
        }

        private void PourMilk()
        {
            if (m_isPourMilk) return;
            m_isPourMilk = true;

            // Drag is later disabled and the carton's sort order raised so it stays where dropped
            // and draws above other items while tipping.
            milk.GetComponent<MySpriteDrag>().releaseAutoBack = false;
            milk.GetComponent<SpriteRenderer>().sortingOrder = 200;

            // These locals are shared by the onPouring and onPourFinish closures; endPos set while
            // pouring is reused to push the stream further down when it finishes.
            Vector3 startPos = new Vector3(0f, 0f, 0f);
            Vector3 endPos = new Vector3(0f, 0f, 0f);
            Vector3 dropOffset = new Vector3(0f, 0f, 0f);

            GameObject dropEffect = null;
            if (milk.GetComponent<PourTool>())
            {
                milk.GetComponent<PourTool>().onPourBegin = delegate ()
                {
                    // Swaps the carton sprite when the PourTool reports the pour beginning.
                    milk.GetComponent<DynamicAsset>().url = "2corn_flakes_cut/milk1.png";
                };
                milk.GetComponent<PourTool>().onPouring = delegate ()
                {
                    milk.GetComponent<SpriteRenderer>().sortingLayerName = StepBase.itemsortingLayerName;
                    milk.GetComponent<SpriteRenderer>().sortingOrder = 40;
                    // 执行动画
                    Sequence seq = DOTween.Sequence();
                    seq.AppendCallback(delegate
                    {
                        dropEffect = Instantiate(Resources.Load("Prefab/milkdrop")) as GameObject;

                        dropEffect.transform.SetParent(milk.transform);
                        // The stream starts with zero height and is stretched downward by the
                        // tween below.
                        dropEffect.transform.localScale = new Vector3(1f, 0f, 1f);
                        dropEffect.transform.localPosition = milk.transform.Find("trigger").transform.localPosition + new Vector3(0f / (referenceCanvas.transform.localScale.x * 100f), 0f, 0f);

                        dropOffset = bowl.transform.position - milk.transform.Find("trigger").position;
                        startPos = dropEffect.transform.position;
                        // One world unit down divided by 100 × canvas scale; with canvas scale y
                        // 0.01 this is 1/0.01/100 = 1 unit below the start.
                        endPos = dropEffect.transform.position + new Vector3(0f, -1f / referenceCanvas.transform.localScale.y / 100f, 0f);
                        Debug.Log("startPos      " + startPos + "     endPos      " + endPos);

                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_pouring_juice);

                        dropEffect.GetComponent<AnimationHelp>().PlayAnimation();
                        
                        // The bowl gets its pour animation and the milk-soaked cornflake texture
                        // while the stream grows.
                        bowl.GetComponent<Container>().PourFood(true, 2.5f);
                        bowl.GetComponent<Container>().AddFood("2corn_flakes_cut/cornflake3.png", null, true, false, 3f, new Vector2());
                        Sequence dropOutSeq1 = DOTween.Sequence();
                        dropOutSeq1.Append(dropEffect.transform.DOMoveY(endPos.y, 1f));
                        // Target height corrects for screen size and canvas scale; with rect
                        // height equal to the reference height and scale y 0.01 it is 1.2 × 1 /
                        // 0.01 / 100 = 1.2.
                        dropOutSeq1.Join(dropEffect.transform.DOScale(new Vector3(1.2f, 1.2f * (referenceCanvas.GetComponent<RectTransform>().rect.height / referenceCanvas.referenceResolution.y) / referenceCanvas.transform.localScale.y / 100f, 1f), 1f));
                        dropOutSeq1.AppendCallback(delegate
                        {
                            bowl.transform.Find("cornflakecrumb").GetComponent<ParticleSystem>().Play();
                        });
                    });
                };

                milk.GetComponent<PourTool>().onPourFinish = delegate ()
                {
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_nice);
                    
                    // Detached from the carton so the stream's collapse tween is unaffected by the
                    // carton's own movement.
                    dropEffect.transform.SetParent(milk.transform.parent);
                    dropEffect.GetComponent<AnimationHelp>().StopAnimation(true);

                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pouring_juice);

                    // Marks the milk entry done on the menu layer when one is assigned.
                    if(menuLayer)
                        menuLayer.MakeFinish(MenuLayer.milk400ml);

                    Sequence dropOutSeq = DOTween.Sequence();
                    // Moves the stream one more canvas-scaled step down while its height shrinks
                    // to zero, so it appears to drain into the bowl before the crumb particles
                    // stop.
                    dropOutSeq.Append(dropEffect.transform.DOMove(endPos + new Vector3(0f, -1f / referenceCanvas.transform.localScale.y / 100f, 0f), 0.5f, false));
                    dropOutSeq.Join(dropEffect.transform.DOScale(new Vector3(1f, 0f, 1f), 0.5f));
                    dropOutSeq.AppendCallback(delegate
                    {
                        bowl.transform.Find("cornflakecrumb").GetComponent<ParticleSystem>().Stop();
                    });
                };

                milk.GetComponent<PourTool>().onPourEnd = delegate ()
                {
                    m_isPourMilkFinish = true;

                    if (m_isPourMilkFinish)
                    {
                        StepEnd();
                    }
                };

                // Dragging is turned off before the pour starts so the player cannot move the
                // carton mid-pour.
                milk.GetComponent<MySpriteDrag>().enabled = false;
                milk.GetComponent<PourTool>().DoPourIngredient();
            }
        }

        private void nextButtonClick()
        {
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_voila_cant_wait_to_try);
            goStep(9);
        }
    }
}
