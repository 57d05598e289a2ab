using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Module5_CroissantScene
{
    public class Step11 : StepBase
    {
        /// <summary>
        /// The draggable tool. Start wires any events only when it carries a MySpriteDrag, and its
        /// own CutLogic is the only source of the hover-out event.
        /// </summary>
        public GameObject cutter;
        /// <summary>
        /// Lifted 0.5 units upward by MovePiece1 and MovePiece2 once all four triggers of the
        /// matching piece are set.
        /// </summary>
        public GameObject piece1;
        public GameObject piece2;

        /// <summary>
        /// Object whose AnimationHelp plays while cutting is in progress and stops on hover-out or
        /// drag end; every use checks it for null first.
        /// </summary>
        public GameObject scroll;
        /// <summary>
        /// Moved out last in StepEnd; its move-out end action is the only path to base.StepEnd.
        /// </summary>
        public GameObject dough;

        /// <summary>
        /// Hover targets for the cut. Triggers 1–4 feed Cutting1–Cutting4 for the first piece, and
        /// triggers 5–8 feed Cutting5–Cutting8 for the second. Any assigned trigger must carry a
        /// CutLogic, because Start calls GetComponent on it without a check.
        /// </summary>
        public GameObject trigger1;
        public GameObject trigger2;
        public GameObject trigger3;
        public GameObject trigger4;
        public GameObject trigger5;
        public GameObject trigger6;
        public GameObject trigger7;
        public GameObject trigger8;

        /// <summary>
        /// Each hint is hidden when its piece starts lifting. hint1 goes with piece1 and hint2 with
        /// piece2.
        /// </summary>
        public GameObject hint1;
        public GameObject hint2;

        /// <summary>
        /// Cut guide lines. Each one only starts the cutting feedback when hovered, and it is
        /// tinted blue when its pair of triggers is done: line1 for triggers 1+2, line2 for 3+4,
        /// line3 for 5+6, line4 for 7+8. line1 is also the end point of the opening move guide.
        /// </summary>
        public GameObject line1;
        public GameObject line2;
        public GameObject line3;
        public GameObject line4;

        /// <summary>
        /// Set once all four triggers of a piece are hit. After that, that piece's Cutting methods
        /// return at once, and once both flags are set CutterHover stops starting feedback.
        /// </summary>
        bool m_isCuttingFinish1 = false;
        bool m_isCuttingFinish2 = false;

        /// <summary>
        /// True while the scroll animation has been started by a hover, so further hovers don't
        /// restart it. Drag end and hover-out clear it, so the next hover plays it again.
        /// </summary>
        bool m_isOnCutting = false;
        /// <summary>
        /// Set when each piece begins its lift. Both being true is the condition the lift
        /// completion callbacks check before calling StepEnd.
        /// </summary>
        bool m_isMoving1 = false;
        bool m_isMoving2 = false;
        /// <summary>
        /// Makes StepEnd run only once, because both lift callbacks can reach it.
        /// </summary>
        bool m_isStepEnd = false;

        /// <summary>
        /// One flag per trigger. Each is set on the Cutter's first hover of that trigger and never
        /// cleared, so crossing a trigger again does not count it twice.
        /// </summary>
        bool m_isCuttingStep1 = false;
        bool m_isCuttingStep2 = false;
        bool m_isCuttingStep3 = false;
        bool m_isCuttingStep4 = false;
        bool m_isCuttingStep5 = false;
        bool m_isCuttingStep6 = false;
        bool m_isCuttingStep7 = false;
        bool m_isCuttingStep8 = false;


        /// <summary>
        /// Subscribes the drag and hover callbacks and slides the cutter in. The guide action is
        /// stored in _moveinEndAction before Movein is called, and the lambda reads cutter's and
        /// line1's positions when it runs, not when it is assigned.
        /// </summary>
        void Start()
        {
            if (cutter && cutter.GetComponent<MySpriteDrag>())
            {
                cutter.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                cutter.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                cutter.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
                // Hover-out is taken only from the cutter's CutLogic, not from the triggers or
                // lines. That single handler is what ends the feedback for every hover target.
                cutter.GetComponent<CutLogic>().OnHoverOutEvent += OnDoughHoverOut;

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);

                _moveinEndAction = ()=>{
                    GuideManager.Instance.ShowGuideMove(cutter.transform.position, line1.transform.position, true);
                };
                Movein(cutter, 0.8f, 10f);
            }

            // Each trigger gets its own handler, so each trigger index maps to one fixed step
            // flag.
            if (trigger1)
            {
                trigger1.GetComponent<CutLogic>().OnHoverEvent += OnDoughHover1;
            }
            if (trigger2)
            {
                trigger2.GetComponent<CutLogic>().OnHoverEvent += OnDoughHover2;
            }
            if (trigger3)
            {
                trigger3.GetComponent<CutLogic>().OnHoverEvent += OnDoughHover3;
            }
            if (trigger4)
            {
                trigger4.GetComponent<CutLogic>().OnHoverEvent += OnDoughHover4;
            }
            if (trigger5)
            {
                trigger5.GetComponent<CutLogic>().OnHoverEvent += OnDoughHover5;
            }
            if (trigger6)
            {
                trigger6.GetComponent<CutLogic>().OnHoverEvent += OnDoughHover6;
            }
            if (trigger7)
            {
                trigger7.GetComponent<CutLogic>().OnHoverEvent += OnDoughHover7;
            }
            if (trigger8)
            {
                trigger8.GetComponent<CutLogic>().OnHoverEvent += OnDoughHover8;
            }

            // All four lines share one handler. Crossing a line only starts the animation and
            // sound; it sets no step flag and does not count toward finishing a piece.
            if (line1)
            {
                line1.GetComponent<CutLogic>().OnHoverEvent += OnLineHover;
            }
            if (line2)
            {
                line2.GetComponent<CutLogic>().OnHoverEvent += OnLineHover;
            }
            if (line3)
            {
                line3.GetComponent<CutLogic>().OnHoverEvent += OnLineHover;
            }
            if (line4)
            {
                line4.GetComponent<CutLogic>().OnHoverEvent += OnLineHover;
            }

            _nextButtonClick += nextButtonClick;
        }

        void Update()
        {

        }

        /// <summary>
        /// Releasing the cutter stops the scroll animation and rolling-pin sound and clears
        /// m_isOnCutting, so the next hover starts the feedback again. The base handler runs first.
        /// </summary>
        protected override void OnEndDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnEndDragActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Cutter":
                    {
                        if (scroll)
                        {
                            scroll.GetComponent<AnimationHelp>().StopAnimation();
                        }
                        m_isOnCutting = false;
                        AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_rolling_pin);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only a hover by an object named exactly Cutter counts; any other object over a trigger
        /// is ignored. OnDoughHover2 to OnDoughHover8 follow the same pattern, each calling its own
        /// Cutting method.
        /// </summary>
        void OnDoughHover1(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting1();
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
                        Cutting2();
                    }
                    break;
                default:
                    break;
            }
        }
        void OnDoughHover3(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting3();
                    }
                    break;
                default:
                    break;
            }
        }
        void OnDoughHover4(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting4();
                    }
                    break;
                default:
                    break;
            }
        }

        void OnDoughHover5(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting5();
                    }
                    break;
                default:
                    break;
            }
        }
        void OnDoughHover6(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting6();
                    }
                    break;
                default:
                    break;
            }
        }
        void OnDoughHover7(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting7();
                    }
                    break;
                default:
                    break;
            }
        }
        void OnDoughHover8(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting8();
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// A Cutter hover on any line starts the feedback through CutterHover; other objects are
        /// ignored.
        /// </summary>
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
        /// Returns once both pieces are finished; otherwise it starts the animation only if it
        /// isn't already running. PlayMusic is called on every line hover, not only when the
        /// animation starts.
        /// </summary>
        void CutterHover()
        {
            if(m_isCuttingFinish1&&m_isCuttingFinish2){
                return;
            }

            if(!m_isOnCutting){
                m_isOnCutting = true;
                if (scroll)
                {
                    scroll.GetComponent<AnimationHelp>().PlayAnimation();
                }
            }

            AudioManager.Instance.PlayMusic(SoundConfig.Sound_rolling_pin);
        }

        /// <summary>
        /// Stops the animation and music unconditionally, even when both pieces are already
        /// finished.
        /// </summary>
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
        /// Records trigger 1. The order of checks matters: the finish check runs first, then the
        /// animation restarts even for a trigger already counted, and only then does the duplicate
        /// check return. Example: hovering triggers 1 and 2 turns line1 blue; then hovering 3 and 4
        /// turns line2 blue, sets m_isCuttingFinish1 and lifts piece1. Any order of the four ends
        /// the same way.
        /// </summary>
        void Cutting1()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }

            if (!m_isOnCutting)
            {
                m_isOnCutting = true;
                if (scroll)
                {
                    scroll.GetComponent<AnimationHelp>().PlayAnimation();
                }
            }

            if(m_isCuttingStep1){
                return;
            }
            m_isCuttingStep1=true;

            // Both flags are tested, so whichever of triggers 1 and 2 is set second does the tint.
            if(m_isCuttingStep1&&m_isCuttingStep2&&line1){
                line1.GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if(m_isCuttingStep1&&m_isCuttingStep2&&m_isCuttingStep3&&m_isCuttingStep4){
                m_isCuttingFinish1 = true;
            }

            // Only the call that completes the set of four reaches MovePiece1; earlier calls for
            // this piece fail the check above.
            if(m_isCuttingFinish1){
                MovePiece1();
            }

        }
        /// <summary>
        /// Same as Cutting1 for trigger 2, which shares line1 with trigger 1.
        /// </summary>
        void Cutting2()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }

            if (!m_isOnCutting)
            {
                m_isOnCutting = true;
                if (scroll)
                {
                    scroll.GetComponent<AnimationHelp>().PlayAnimation();
                }
            }

            if(m_isCuttingStep2){
                return;
            }
            m_isCuttingStep2=true;           

            if(m_isCuttingStep1&&m_isCuttingStep2&&line1){
                line1.GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if(m_isCuttingStep1&&m_isCuttingStep2&&m_isCuttingStep3&&m_isCuttingStep4){
                m_isCuttingFinish1 = true;
            }

            if(m_isCuttingFinish1){
                MovePiece1();
            }

        }
        /// <summary>
        /// Trigger 3 pairs with trigger 4 to tint line2, and still needs triggers 1 and 2 to finish
        /// the first piece.
        /// </summary>
        void Cutting3()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }

            if (!m_isOnCutting)
            {
                m_isOnCutting = true;
                if (scroll)
                {
                    scroll.GetComponent<AnimationHelp>().PlayAnimation();
                }
            }

            if(m_isCuttingStep3){
                return;
            }
            m_isCuttingStep3=true;


            if(m_isCuttingStep3&&m_isCuttingStep4&&line2){
                line2.GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if(m_isCuttingStep1&&m_isCuttingStep2&&m_isCuttingStep3&&m_isCuttingStep4){
                m_isCuttingFinish1 = true;
            }

            if(m_isCuttingFinish1){
                MovePiece1();
            }

        }

        /// <summary>
        /// Trigger 4. Whichever of triggers 1–4 is set last is the call that lifts piece1.
        /// </summary>
        void Cutting4()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }

            if (!m_isOnCutting)
            {
                m_isOnCutting = true;
                if (scroll)
                {
                    scroll.GetComponent<AnimationHelp>().PlayAnimation();
                }
            }

            if(m_isCuttingStep4){
                return;
            }
            m_isCuttingStep4=true;          
           
            if(m_isCuttingStep3&&m_isCuttingStep4&&line2){
                line2.GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if(m_isCuttingStep1&&m_isCuttingStep2&&m_isCuttingStep3&&m_isCuttingStep4){
                m_isCuttingFinish1 = true;
            }

            if(m_isCuttingFinish1){
                MovePiece1();
            }
        }

        /// <summary>
        /// Mirror of Cutting1 for the second piece. Triggers 5 and 6 tint line3, and having all of
        /// 5–8 set marks m_isCuttingFinish2 and lifts piece2. Finishing the first piece has no
        /// effect on these calls.
        /// </summary>
        void Cutting5()
        {
            if (m_isCuttingFinish2)
            {
                return;
            }

            if (!m_isOnCutting)
            {
                m_isOnCutting = true;
                if (scroll)
                {
                    scroll.GetComponent<AnimationHelp>().PlayAnimation();
                }
            }

            if(m_isCuttingStep5){
                return;
            }
            m_isCuttingStep5=true;

            if(m_isCuttingStep5&&m_isCuttingStep6&&line3){
                line3.GetComponent<SpriteRenderer>().color = Color.blue;
            }
            if(m_isCuttingStep5&&m_isCuttingStep6&&m_isCuttingStep7&&m_isCuttingStep8){
                m_isCuttingFinish2 = true;
            }
            if(m_isCuttingFinish2){
                MovePiece2();
            }
        }
        /// <summary>
        /// Trigger 6 pairs with trigger 5 on line3.
        /// </summary>
        void Cutting6()
        {
            if (m_isCuttingFinish2)
            {
                return;
            }

            if (!m_isOnCutting)
            {
                m_isOnCutting = true;
                if (scroll)
                {
                    scroll.GetComponent<AnimationHelp>().PlayAnimation();
                }
            }

            if(m_isCuttingStep6){
                return;
            }
            m_isCuttingStep6=true;
     

            if(m_isCuttingStep5&&m_isCuttingStep6&&line3){
                line3.GetComponent<SpriteRenderer>().color = Color.blue;
            }
            if(m_isCuttingStep5&&m_isCuttingStep6&&m_isCuttingStep7&&m_isCuttingStep8){
                m_isCuttingFinish2 = true;
            }
            if(m_isCuttingFinish2){
                MovePiece2();
            }

        }
        /// <summary>
        /// Trigger 7 pairs with trigger 8 on line4.
        /// </summary>
        void Cutting7()
        {
            if (m_isCuttingFinish2)
            {
                return;
            }

            if (!m_isOnCutting)
            {
                m_isOnCutting = true;
                if (scroll)
                {
                    scroll.GetComponent<AnimationHelp>().PlayAnimation();
                }
            }

            if(m_isCuttingStep7){
                return;
            }
            m_isCuttingStep7=true;
           

            if(m_isCuttingStep7&&m_isCuttingStep8&&line4){
                line4.GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if(m_isCuttingStep5&&m_isCuttingStep6&&m_isCuttingStep7&&m_isCuttingStep8){
                m_isCuttingFinish2 = true;
            }
            if(m_isCuttingFinish2){
                MovePiece2();
            }

        }
        /// <summary>
        /// Trigger 8. Whichever of triggers 5–8 is set last lifts piece2.
        /// </summary>
        void Cutting8()
        {
            if (m_isCuttingFinish2)
            {
                return;
            }

            if (!m_isOnCutting)
            {
                m_isOnCutting = true;
                if (scroll)
                {
                    scroll.GetComponent<AnimationHelp>().PlayAnimation();
                }
            }

            if(m_isCuttingStep8){
                return;
            }
            m_isCuttingStep8=true;

           

            if(m_isCuttingStep7&&m_isCuttingStep8&&line4){
                line4.GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if(m_isCuttingStep5&&m_isCuttingStep6&&m_isCuttingStep7&&m_isCuttingStep8){
                m_isCuttingFinish2 = true;
            }
            if(m_isCuttingFinish2){
                MovePiece2();
            }

        }

        /// <summary>
        /// Lifts piece1 by 0.5 units over 1 second, and m_isMoving1 stops the tween from starting
        /// twice. On completion it calls StepEnd only if piece2 has also started. If piece2 hasn't
        /// started yet, piece2's own completion callback makes the call later.
        /// </summary>
        void MovePiece1()
        {
            Debug.Log("MovePiece1!");
            if (m_isMoving1)
            {
                return;
            }
            m_isMoving1 = true;

            hint1.SetActive(false);

            piece1.transform.DOMoveY(piece1.transform.position.y + 0.5f, 1f).OnComplete(() =>
            {
                if(m_isMoving1&&m_isMoving2){
                    StepEnd();
                }
                
            });
        }
        /// <summary>
        /// Mirror of MovePiece1 for piece2. Either completion callback may be the one that ends the
        /// step, and if both find both flags set, StepEnd's guard ignores the second call.
        /// </summary>
        void MovePiece2()
        {
            Debug.Log("MovePiece2!");
            if (m_isMoving2)
            {
                return;
            }
            m_isMoving2 = true;


            hint2.SetActive(false);

            piece2.transform.DOMoveY(piece2.transform.position.y + 0.5f, 1f).OnComplete(() =>
            {
                if(m_isMoving1&&m_isMoving2){
                    StepEnd();
                }
                
            });
        }

        /// <summary>
        /// Plays the praise voice and moves the cutter out. _moveoutEndAction is assigned after the
        /// cutter's Moveout call and before the dough's. base.StepEnd is reached only through that
        /// action, so it depends on dough being assigned.
        /// </summary>
        protected override void StepEnd()
        {
            if (m_isStepEnd)
            {
                return;
            }
            m_isStepEnd = true;
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_nice);

            if (cutter != null)
            {
                Moveout(cutter, 0.8f);
            }
            if (dough != null)
            {
                _moveoutEndAction = () =>
                {
                    base.StepEnd();
                };
                Moveout(dough, 0.8f);
            }
        }

        /// <summary>
        /// The Next button leads to step 12.
        /// </summary>
        void nextButtonClick()
        {
            goStep(12);
        }
    }
}
