/*
 * Runs a milk-pouring step: the milk carton slides in, and when it is dragged over the bowl
 * PourMilk hands control to PourTool, after setting its begin, pouring, finish and end callbacks.
 * The callbacks share one milk-stream object, which onPouring creates and onPourFinish detaches
 * and shrinks. onPourEnd closes the step.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Module5_CroissantScene
{
    public class Step6 : StepBase
	{
        public CanvasScaler referenceCanvas;
        public GameObject bowl;
        public GameObject milk;

        /// <summary>
        /// Makes sure PourMilk configures and starts the pour just once, even if the bowl reports
        /// more hovers.
        /// </summary>
        private bool m_isPourMilk;
        private bool m_isPourMilkFinish = false;

        void Start()
        {
            if (milk && milk.GetComponent<MySpriteDrag>())
            {
                milk.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                milk.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                milk.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                _moveinEndAction = delegate {
                    GuideManager.Instance.ShowGuideMove(milk.transform.position, bowl.transform.position, true);
                };
                Movein(milk, 0.8f,10);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_slowly_pour_300milk);
            }
            // The bowl must have PourLogic; the hover is routed by the dragged object's name, here
            // "Milk".
            bowl.GetComponent<PourLogic>().OnHoverEvent += OnBowlHover;
            _nextButtonClick += nextButtonClick;
        }
        void Update()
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
            Vector3 startPos = new Vector3();
            Vector3 endPos = new Vector3();
            Vector3 dropOffset=new Vector3();
            if (m_isPourMilk)
            {
                return;
            }
            else
            {
                m_isPourMilk = true;
                // From here on the carton is not sent back on release; sorting order 200 keeps it
                // above other sprites while PourTool moves it.
                milk.GetComponent<MySpriteDrag>().releaseAutoBack = false;
                milk.GetComponent<SpriteRenderer>().sortingOrder = 200;
            }

            // Captured by the callbacks: onPouring assigns it, so onPourFinish depends on PourTool
            // calling onPouring first.
            GameObject go = null;
            if (milk.GetComponent<PourTool>())
            {
                milk.GetComponent<PourTool>().onPourBegin = delegate 
                {
                    milk.GetComponent<DynamicAsset>().url = "2corn_flakes_cut/milk1.png";
                };
                milk.GetComponent<PourTool>().onPouring = delegate 
                {
                    milk.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
                    milk.GetComponent<SpriteRenderer>().sortingOrder = 40;

                    Sequence s = DOTween.Sequence();
                    s.AppendCallback(delegate {
                        // The stream is parented to the carton, starts with zero height at the
                        // carton's trigger child, and grows downward while it follows the carton.
                        go = Instantiate(Resources.Load("Prefab/milkdrop")) as GameObject;
                        go.transform.parent = milk.transform;
                        go.transform.localScale = new Vector3(1, 0,1);
                        go.transform.position = milk.transform.Find("trigger").transform.position + new Vector3(0, 0,0);
                        dropOffset = bowl.transform.position - milk.transform.Find("trigger").transform.position;
                        startPos = go.transform.position;
                        // The length is converted through the canvas scale. With a localScale.y of
                        // 0.01, -1 / 0.01 / 100 = -1, so the end point is one world unit below the
                        // start.
                        endPos = startPos + new Vector3(0, -1/referenceCanvas.transform.localScale.y / 100,0);
                        Debug.Log ("startPos      " + startPos + "     endPos      " + endPos);
                        AudioManager.Instance.PlayMusic(SoundConfig.Sound_pouring_juice,1,true);
                        go.GetComponent<AnimationHelp>().PlayAnimation();
                        bowl.GetComponent<Container>().AddFood("5Chocolate_Croissant_cut/7-8/bowl_milk.png", null, true, false,3f, new Vector2(0.05f,-0.15f));
                        Sequence seq = DOTween.Sequence();
                        seq.Append(go.transform.DOMoveY(endPos.y, 1));
                        // The y scale corrects for the canvas size. With rect height equal to the
                        // reference height and localScale.y of 0.01, 1.2 × 1 / 0.01 / 100 = 1.2.
                        seq.Join(go.transform.DOScale(new Vector3(1.2f,1.2f * (referenceCanvas.GetComponent<RectTransform>().rect.height / referenceCanvas.referenceResolution.y)/referenceCanvas.transform.localScale.y/100, 1), 1));
                        seq.AppendCallback(delegate() {
                        });
                    });
                };
                milk.GetComponent<PourTool>().onPourFinish = delegate 
                {
                    // Reparenting to the carton's parent stops the stream from following the
                    // carton as it is tilted back.
                    go.transform.parent = milk.transform.parent;
                    go.GetComponent<AnimationHelp>().StopAnimation(true);
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pouring_juice);
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_delicious);
                    if (menuLayer)
                    {
                        menuLayer.MakeFinish(MenuLayer.milk300ml);
                    }
                    Sequence s = DOTween.Sequence();
                    // The stream moves down one more length and collapses to zero height over 0.5
                    // s.
                    s.Append(go.transform.DOMove(endPos + new Vector3(0, -1 / referenceCanvas.transform.localScale.y / 100, 0), 0.5f));
                    s.Join(go.transform.DOScale(new Vector3(1, 0, 1), 0.5f));
                    s.AppendCallback(delegate ()
                    {
                    });
                };
                milk.GetComponent<PourTool>().onPourEnd = delegate 
                {
                    m_isPourMilkFinish = true;
                    if (m_isPourMilkFinish)
                    {
                        StepEnd();
                    }
                };

                // Turning off dragging hands control of the carton to PourTool for the rest of the
                // pour.
                milk.GetComponent<MySpriteDrag>().enabled = false;
                milk.GetComponent<PourTool>().DoPourIngredient();
            }
        }

        private void nextButtonClick()
        {
            this.goStep(7);
        }
    }
}
