/*
 * Runs a single cut. When the Cutter hovers line1, a DOTween sequence takes over and drives the
 * cutter from Pos1 to Pos2 with dragging disabled; afterwards the piece image is swapped and the
 * step ends. m_isMoving serves two roles in turn: it first blocks re-entry during the sequence,
 * then guards MovePiece1. For that reason the sequence callback clears it before calling
 * MovePiece1. StepEnd moves the cutter out and reaches base.StepEnd through the move-out end
 * action.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Module5_CroissantScene
{
    public class Step12 : StepBase
    {
        public CanvasScaler canvas;

        public GameObject cutter;
        public GameObject piece;

        public GameObject scroll;

        public GameObject trigger1;
        public GameObject trigger2;

        public GameObject Pos1;
        public GameObject Pos2;

        public GameObject hint1;

        public GameObject line1;

        bool m_isCuttingFinish = false;

        bool m_isOnCutting = false;
        bool m_isMoving = false;
        bool m_isCuttingStep1 = false;
        bool m_isCuttingStep2 = false;



        /// <summary>
        /// Wires the drag callbacks, stores the guide toward line1 in _moveinEndAction before
        /// Movein runs, slides the cutter in, and subscribes only line1's hover event.
        /// </summary>
        void Start()
        {
            if (cutter && cutter.GetComponent<MySpriteDrag>())
            {
                cutter.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;                
                cutter.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                cutter.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                _moveinEndAction = ()=>{
                    GuideManager.Instance.ShowGuideMove(cutter.transform.position, line1.transform.position, true);
                };
                Movein(cutter, 0.8f, 10f);

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
            }

            if (line1)
            {
                line1.GetComponent<CutLogic>().OnHoverEvent += OnLineHover;
            }


            _nextButtonClick += nextButtonClick;
        }

        void Update()
        {

        }

        protected override void OnEndDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnEndDragActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Cutter":
                    {
                        
                    }
                    break;
                default:
                    break;
            }
        }

        void OnDoughHover1(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                       
                    }
                    break;
                default:
                    break;
            }
        }
        void OnDoughHover2(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                       
                    }
                    break;
                default:
                    break;
            }
        }
 
        void OnLineHover(GameObject go)
        {


            switch (go.name)
            {
                case "Cutter":
                    {
                        CutterHover();
                    }
                    break;
                default:
                    break;
            }
        }

        void OnDoughHoverOut(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        CutterHoverOut();
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Ignored once the cut is finished and while the sequence is running. Dragging is switched
        /// off so the sequence alone positions the cutter: 1 second to Pos1, then 3 seconds to
        /// Pos2, for 4 seconds in total. scroll is used here without a null check.
        /// </summary>
        void CutterHover()
        {
            if(m_isCuttingFinish){
                return;
            }
            if(m_isMoving){
                return;
            }
            m_isMoving = true;
            scroll.GetComponent<AnimationHelp>().PlayAnimation();

            AudioManager.Instance.PlayMusic(SoundConfig.Sound_rolling_pin);

            cutter.GetComponent<MySpriteDrag>().enabled = false;

            Sequence seq = DOTween.Sequence();
            Vector3 off = cutter.transform.position - cutter.transform.Find("trigger").position;
            Vector3 pos1 = Pos1.transform.position;
            Vector3 pos2 = Pos2.transform.position;
            seq.Append(cutter.transform.DOMove(pos1,1f));
            seq.Append(cutter.transform.DOMove(pos2,3f));
            // m_isMoving must be cleared here, because MovePiece1 returns at once while it is
            // still true.
            seq.AppendCallback(()=>{
                m_isCuttingFinish = true;
                m_isMoving = false;
                MovePiece1();
            });
        }

        void CutterHoverOut()
        {
            if (scroll)
            {
                scroll.GetComponent<AnimationHelp>().StopAnimation();
            }
            m_isOnCutting = false;
            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_rolling_pin);
        }




        /// <summary>
        /// Stops the feedback, hides the hint and points the piece's DynamicAsset at the cut image.
        /// m_isMoving is set just before the final check, so any call that gets past the guard
        /// reaches StepEnd.
        /// </summary>
        void MovePiece1()
        {
            Debug.Log("MovePiece1!");
            if (m_isMoving)
            {
                return;
            }
            m_isMoving = true;

            if (scroll)
            {
                scroll.GetComponent<AnimationHelp>().StopAnimation();
            }
            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_rolling_pin);

            hint1.SetActive(false);
            piece.GetComponent<DynamicAsset>().url = "5Chocolate_Croissant_cut/13/flour7.png";

            if(m_isMoving){
                StepEnd();
            }
        }
       

        /// <summary>
        /// Has no once-guard of its own; it relies on CutterHover refusing to run after
        /// m_isCuttingFinish is set. base.StepEnd runs only from the cutter's move-out end action,
        /// so it needs cutter to be assigned.
        /// </summary>
        protected override void StepEnd()
        {
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_good_job);

            if (cutter != null)
            {
                _moveoutEndAction = ()=>{
                    base.StepEnd();
                };
                Moveout(cutter, 0.8f);
            }
        }

        /// <summary>
        /// The Next button leads to step 13.
        /// </summary>
        void nextButtonClick()
        {
            goStep(13);
        }
    }
}
