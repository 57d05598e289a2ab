/*
 * Runs the waffle edge-trimming step. Start loads the waffle and edge sprites for SelectMakerNum,
 * chooses the matching hint overlay, hooks the hint's hover event and the cutter's drag and
 * hover-out events, then slides the cutter in and shows a drag guide toward the waffle. While the
 * cutter hovers over the hint, CutterHover paints at the cutter's trigger point, mirrors
 * PaintCompleteChecker.Progress on the slider, and spawns crumbs at a limited rate. A second route
 * through Cutting1_1 to Cutting4_2 marks two points per cut line, turns a line blue when both
 * points are hit, and finishes once all four lines are done. Either route sets m_isCuttingFinish1
 * and calls MovePiece1, which disables dragging, slides the cutter and edge out, and ends the
 * step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Module4_WafflesScene
{
    public class Step9 : StepBase
    {
        /// <summary>
        /// The bg sprite is optional and, when present, gets a fixed background path in Start.
        /// </summary>
        public GameObject bg;
        public GameObject cutter;
        public GameObject waffle; // 饼
        public GameObject edge; // 边角料
        public GameObject trigger1_1; // 触控区域1_1
        public GameObject trigger1_2; // 触控区域1_2
        public GameObject trigger2_1; // 触控区域2_1
        public GameObject trigger2_2; // 触控区域2_2
        public GameObject trigger3_1; // 触控区域3_1
        public GameObject trigger3_2; // 触控区域3_2
        public GameObject trigger4_1; // 触控区域4_1
        public GameObject trigger4_2; // 触控区域4_2
        /// <summary>
        /// Start replaces hint with hint1, hint2 or hint3 for SelectMakerNum 1 to 3; any other
        /// value keeps the hint assigned in the scene.
        /// </summary>
        public GameObject hint; // 涂抹蛋糕
        public GameObject hint1; // 涂抹蛋糕
        public GameObject hint2; // 涂抹蛋糕
        public GameObject hint3; // 涂抹蛋糕
        public GameObject progressSlider;
        /// <summary>
        /// The Cutting methods use index 0 to 3, one entry per cut line, so the list needs at least
        /// four entries; MovePiece1 hides every entry.
        /// </summary>
        public List<GameObject> lineList;

        private GameObject m_sliderStar1;
        private GameObject m_sliderStar2;
        private GameObject m_sliderStar3;

        /// <summary>
        /// Single completion latch for the whole step, set either when painting reaches 0.9 or when
        /// all four lines are cut; every cutting method returns early once it is set.
        /// </summary>
        private bool m_isCuttingFinish1;
        /// <summary>
        /// True while the cutter animation and looping scissors sound are running, so each hover
        /// starts them only once; drag end and hover-out clear it.
        /// </summary>
        bool m_isOnCutting;
        /// <summary>
        /// Keeps MovePiece1 from running its slide-outs more than once.
        /// </summary>
        bool m_isMoving1;

        /// <summary>
        /// One flag per trigger point; two points make a line.
        /// </summary>
        private bool m_isCuttingStep1_1;
        private bool m_isCuttingStep1_2;
        private bool m_isCuttingStep2_1;
        private bool m_isCuttingStep2_2;
        private bool m_isCuttingStep3_1;
        private bool m_isCuttingStep3_2;
        private bool m_isCuttingStep4_1;
        private bool m_isCuttingStep4_2;

        /// <summary>
        /// Line flags; all four must be true for completion through the point route.
        /// </summary>
        private bool m_isCuttingStep1;
        private bool m_isCuttingStep2;
        private bool m_isCuttingStep3;
        private bool m_isCuttingStep4;

        /// <summary>
        /// Delays enabling the hint and slider and resetting the checker until the first hover.
        /// </summary>
        private bool m_isInitPaint;

        public int SelectMakerNum;

        /// <summary>
        /// m_crumbTimer holds the real time of the last crumb; crumbs are at least 0.3 s apart.
        /// </summary>
        private float m_crumbTimer;
        private float m_crumbTotalTime = 0.3f;

        private void Start()
        {
            if (bg)
            {
                bg.GetComponent<DynamicAsset>().url = "bg_display/bg1.png";
            }
            // The waffle and edge sprites are chosen by SelectMakerNum, for example
            // "4Waffles_cut/10-11/3.png" and "edge3.png" for maker 3.
            waffle.GetComponent<DynamicAsset>().url = "4Waffles_cut/10-11/" + SelectMakerNum + ".png";
            edge.GetComponent<DynamicAsset>().url = "4Waffles_cut/10-11/edge" + SelectMakerNum + ".png";

            if (SelectMakerNum == 1)
            {
                hint = hint1;
            }
            if (SelectMakerNum == 2)
            {
                hint = hint2;
            }
            if (SelectMakerNum == 3)
            {
                hint = hint3;
            }

            // The chosen hint is shown and its CutLogic hover drives CutterHover; with no hint,
            // painting never starts.
            if (hint)
            {
                hint.SetActive(true);
                hint.GetComponent<CutLogic>().OnHoverEvent += OnEdgeHover;
            }
            // The three stars start hidden and the bar empty; the bar itself is shown on the first
            // hover.
            if (progressSlider != null && progressSlider.GetComponent<Slider>())
            {
                m_sliderStar1 = progressSlider.transform.Find("Star1").gameObject;
                m_sliderStar2 = progressSlider.transform.Find("Star2").gameObject;
                m_sliderStar3 = progressSlider.transform.Find("Star3").gameObject;

                m_sliderStar1.SetActive(false);
                m_sliderStar2.SetActive(false);
                m_sliderStar3.SetActive(false);
                progressSlider.GetComponent<Slider>().normalizedValue = 0;
            }

            // All cutter wiring, the slide-in and the guide happen only if the cutter has a
            // MySpriteDrag; CutLogic is then assumed on the same object.
            if (cutter && cutter.GetComponent<MySpriteDrag>())
            {
                cutter.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
                cutter.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
                cutter.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;

                cutter.GetComponent<CutLogic>().OnHoverOutEvent += OnWaffleHoverOut;


                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_lets_remove_edges_waffle);
                // The guide arrow from cutter to waffle is set as the move-in end action before
                // Movein(cutter, 0.8f, 10f) starts.
                _moveinEndAction = () =>
                {
                    GuideManager.Instance.ShowGuideMove(cutter.transform.position, waffle.transform.position);
                };
                Movein(cutter, 0.8f, 10f);
            }

            _nextButtonClick += nextButtonClick;
        }

        private void Update()
        {

        }

        /// <summary>
        /// Releasing the cutter stops its animation and the scissors loop and clears m_isOnCutting,
        /// so the next hover starts them again.
        /// </summary>
        protected override void OnEndDragActionFood(MySpriteDrag spriteDrag)
        {
            base.OnEndDragActionFood(spriteDrag);

            switch (spriteDrag.gameObject.name)
            {
                case "Cutter":
                    if (cutter)
                    {
                        cutter.GetComponent<AnimationHelp>().StopAnimation();
                    }
                    m_isOnCutting = false;
                    AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_scissors);
                    break;
            }
        }

        /// <summary>
        /// Each point handler reacts only to an object named "Cutter" and records its own trigger
        /// point.
        /// </summary>
        private void OnWaffleHover1_1(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting1_1();
                    }
                    break;
            }
        }

        private void OnWaffleHover1_2(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting1_2();
                    }
                    break;
            }
        }

        private void OnWaffleHover2_1(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting2_1();
                    }
                    break;
            }
        }

        private void OnWaffleHover2_2(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting2_2();
                    }
                    break;
            }
        }

        private void OnWaffleHover3_1(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting3_1();
                    }
                    break;
            }
        }

        private void OnWaffleHover3_2(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting3_2();
                    }
                    break;
            }
        }

        private void OnWaffleHover4_1(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting4_1();
                    }
                    break;
            }
        }

        private void OnWaffleHover4_2(GameObject go)
        {
            switch (go.name)
            {
                case "Cutter":
                    {
                        Cutting4_2();
                    }
                    break;
            }
        }

        // 初始化擦涂抹的紧贴区域
        private void OnEdgeHover(GameObject go)
        {
            // Hover from the hint reaches CutterHover only for the object named "Cutter"; other
            // objects are ignored.
            switch (go.name)
            {
                case "Cutter":
                    CutterHover();
                    break;
            }

        }

        private void OnWaffleHoverOut(GameObject go)
        {
            // Leaving the area stops the cutting feedback for the cutter only.
            switch (go.name)
            {
                case "Cutter":
                    CutterHoverOut();
                    break;
            }
        }

        private void CutterHover()
        { 
            // After completion, further hovers do nothing, so painting and MovePiece1 stop being
            // driven from here.
            if (m_isCuttingFinish1)
            {
                return;
            }

            // The first hover shows the hint and slider and resets the checker, so coverage counts
            // from zero.
            if (!m_isInitPaint)
            {
                m_isInitPaint = true;
                hint.SetActive(true);
                progressSlider.SetActive(true);
                hint.GetComponent<PaintCompleteChecker>().Reset();
            }
            // Animation and the looping scissors sound start once per contact, not every hover
            // event.
            if (!m_isOnCutting)
            {
                m_isOnCutting = true;

                if (cutter)
                {
                    cutter.GetComponent<AnimationHelp>().PlayAnimation();
                }
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_scissors);
            }

            // Crumbs are throttled inside PlayCrumb, so this can be called on every hover.
            PlayCrumb();
            // Paint is applied at the screen position of the cutter's child "trigger", converted
            // through the main camera.
            hint.GetComponent<RenderTexturePainter>().Drawing(Camera.main.WorldToScreenPoint(cutter.transform.Find("trigger").position));


            // The checker gets the same point, and its Progress, from 0 to 1, is copied to the
            // slider.
            hint.GetComponent<PaintCompleteChecker>().Drawing(Camera.main.WorldToScreenPoint(cutter.transform.Find("trigger").position));
            progressSlider.GetComponent<Slider>().normalizedValue =
                hint.GetComponent<PaintCompleteChecker>().Progress;

            // Coverage of 0.9 counts as done: at 0.92 the scribble is completed, the bar is forced
            // to 1 and hidden, and the latch is set.
            if (hint.GetComponent<PaintCompleteChecker>().Progress >= 0.9f)
            {
                hint.GetComponent<RenderTexturePainter>().ShowScribbleComplete();
                Debug.Log("吃完了！");
                m_isCuttingFinish1 = true;
                progressSlider.GetComponent<Slider>().normalizedValue = 1;
                progressSlider.SetActive(false);
            }

            // This check follows the latch in the same call, so finishing moves the piece at once.
            if (m_isCuttingFinish1)
            {
                MovePiece1();
            }

        }


        /// <summary>
        /// Same stop as drag end: animation off, flag cleared, scissors loop stopped.
        /// </summary>
        private void CutterHoverOut()
        {
            if (cutter)
            {
                cutter.GetComponent<AnimationHelp>().StopAnimation();
            }
            m_isOnCutting = false;
            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_scissors);
        }


        // 执行点击割点1_1
        private void Cutting1_1()
        {

            // Each point method has the same shape: return if finished, start cutting feedback,
            // spawn crumbs, record the point once, then check its line and all four lines.
            if (m_isCuttingFinish1)
            {
                return;
            }
            if (!m_isOnCutting)
            {
                m_isOnCutting = true;

                if (cutter)
                {
                    cutter.GetComponent<AnimationHelp>().PlayAnimation();
                }
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_scissors);
            }

            PlayCrumb();

            // Hitting an already recorded point only replays feedback; the completion checks below
            // run once per point.
            if (m_isCuttingStep1_1)
            {
                return;
            }
            m_isCuttingStep1_1 = true;
            // The line completes only when both of its points are recorded, whichever comes first;
            // it is then tinted blue.
            if (m_isCuttingStep1_1 && m_isCuttingStep1_2)
            {
                m_isCuttingStep1 = true;
                lineList[0].GetComponent<SpriteRenderer>().color = Color.blue;
            }

            // All four lines complete the step through this route as well as through painting.
            if (m_isCuttingStep1 && m_isCuttingStep2 && m_isCuttingStep3 && m_isCuttingStep4)
            {
                m_isCuttingFinish1 = true;
            }

            if (m_isCuttingFinish1)
            {
                MovePiece1();
            }
        }

        // 执行点击割点1_2
        private void Cutting1_2()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }
            if (!m_isOnCutting)
            {
                m_isOnCutting = true;

                if (cutter)
                {
                    cutter.GetComponent<AnimationHelp>().PlayAnimation();
                }
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_scissors);
            }
            PlayCrumb();

            if (m_isCuttingStep1_2)
            {
                return;
            }
            m_isCuttingStep1_2 = true;
            if (m_isCuttingStep1_1 && m_isCuttingStep1_2)
            {
                m_isCuttingStep1 = true;
                lineList[0].GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if (m_isCuttingStep1 && m_isCuttingStep2 && m_isCuttingStep3 && m_isCuttingStep4)
            {
                m_isCuttingFinish1 = true;
            }

            if (m_isCuttingFinish1)
            {
                MovePiece1();
            }
        }

        // 执行点击割点2_1
        private void Cutting2_1()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }
            if (!m_isOnCutting)
            {
                m_isOnCutting = true;

                if (cutter)
                {
                    cutter.GetComponent<AnimationHelp>().PlayAnimation();
                }
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_scissors);
            }
            PlayCrumb();

            if (m_isCuttingStep2_1)
            {
                return;
            }
            m_isCuttingStep2_1 = true;
            if (m_isCuttingStep2_1 && m_isCuttingStep2_2)
            {
                m_isCuttingStep2 = true;
                lineList[1].GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if (m_isCuttingStep1 && m_isCuttingStep2 && m_isCuttingStep3 && m_isCuttingStep4)
            {
                m_isCuttingFinish1 = true;
            }

            if (m_isCuttingFinish1)
            {
                MovePiece1();
            }
        }

        // 执行点击割点2_2
        private void Cutting2_2()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }
            if (!m_isOnCutting)
            {
                m_isOnCutting = true;

                if (cutter)
                {
                    cutter.GetComponent<AnimationHelp>().PlayAnimation();
                }
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_scissors);
            }
            PlayCrumb();

            if (m_isCuttingStep2_2)
            {
                return;
            }
            m_isCuttingStep2_2 = true;

            if (m_isCuttingStep2_1 && m_isCuttingStep2_2)
            {
                m_isCuttingStep2 = true;
                lineList[1].GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if (m_isCuttingStep1 && m_isCuttingStep2 && m_isCuttingStep3 && m_isCuttingStep4)
            {
                m_isCuttingFinish1 = true;
            }

            if (m_isCuttingFinish1)
            {
                MovePiece1();
            }
        }

        // 执行点击割点3_1
        private void Cutting3_1()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }
            if (!m_isOnCutting)
            {
                m_isOnCutting = true;

                if (cutter)
                {
                    cutter.GetComponent<AnimationHelp>().PlayAnimation();
                }
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_scissors);
            }
            PlayCrumb();

            if (m_isCuttingStep3_1)
            {
                return;
            }
            m_isCuttingStep3_1 = true;
            if (m_isCuttingStep3_1 && m_isCuttingStep3_2)
            {
                m_isCuttingStep3 = true;
                lineList[2].GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if (m_isCuttingStep1 && m_isCuttingStep2 && m_isCuttingStep3 && m_isCuttingStep4)
            {
                m_isCuttingFinish1 = true;
            }

            if (m_isCuttingFinish1)
            {
                MovePiece1();
            }
        }

        // 执行点击割点3_2
        private void Cutting3_2()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }
            if (!m_isOnCutting)
            {
                m_isOnCutting = true;

                if (cutter)
                {
                    cutter.GetComponent<AnimationHelp>().PlayAnimation();
                }
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_scissors);
            }
            PlayCrumb();

            if (m_isCuttingStep3_2)
            {
                return;
            }
            m_isCuttingStep3_2 = true;

            if (m_isCuttingStep3_1 && m_isCuttingStep3_2)
            {
                m_isCuttingStep3 = true;
                lineList[2].GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if (m_isCuttingStep1 && m_isCuttingStep2 && m_isCuttingStep3 && m_isCuttingStep4)
            {
                m_isCuttingFinish1 = true;
            }

            if (m_isCuttingFinish1)
            {
                MovePiece1();
            }
        }

        // 执行点击割点4_1
        private void Cutting4_1()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }
            if (!m_isOnCutting)
            {
                m_isOnCutting = true;

                if (cutter)
                {
                    cutter.GetComponent<AnimationHelp>().PlayAnimation();
                }
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_scissors);
            }
            PlayCrumb();

            if (m_isCuttingStep4_1)
            {
                return;
            }
            m_isCuttingStep4_1 = true;

            if (m_isCuttingStep4_1 && m_isCuttingStep4_2)
            {
                m_isCuttingStep4 = true;
                lineList[3].GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if (m_isCuttingStep1 && m_isCuttingStep2 && m_isCuttingStep3 && m_isCuttingStep4)
            {
                m_isCuttingFinish1 = true;
            }

            if (m_isCuttingFinish1)
            {
                MovePiece1();
            }
        }

        // 执行点击割点4_2
        private void Cutting4_2()
        {
            if (m_isCuttingFinish1)
            {
                return;
            }
            if (!m_isOnCutting)
            {
                m_isOnCutting = true;

                if (cutter)
                {
                    cutter.GetComponent<AnimationHelp>().PlayAnimation();
                }
                AudioManager.Instance.PlayMusic(SoundConfig.Sound_scissors);
            }
            PlayCrumb();

            if (m_isCuttingStep4_2)
            {
                return;
            }
            m_isCuttingStep4_2 = true;

            if (m_isCuttingStep4_1 && m_isCuttingStep4_2)
            {
                m_isCuttingStep4 = true;
                lineList[3].GetComponent<SpriteRenderer>().color = Color.blue;
            }

            if (m_isCuttingStep1 && m_isCuttingStep2 && m_isCuttingStep3 && m_isCuttingStep4)
            {
                m_isCuttingFinish1 = true;
            }

            if (m_isCuttingFinish1)
            {
                MovePiece1();
            }
        }

        // 把第一块饼移走
        private void MovePiece1()
        {
            Debug.Log("MovePiece1!");
            // Completion can be reached from several calls, so this guard keeps the slide-outs
            // from running twice.
            if (m_isMoving1)
            {
                return;
            }
            m_isMoving1 = true;

            // Dragging is turned off before the cutter slides out, so the player cannot grab it
            // mid-move.
            cutter.GetComponent<MySpriteDrag>().enabled = false;

            hint.SetActive(false);

            // Every cut line is hidden along with the hint overlay.
            for (int i = 0; i < lineList.Count; i++)
            {
                lineList[i].SetActive(false);
            }


            // 恢复切割器
            if (cutter)
            {
                cutter.GetComponent<AnimationHelp>().StopAnimation();
            }
            AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_scissors);

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_uh);
            // The cutter and edge each slide out over 0.8 s; the end action set between them calls
            // StepEnd.
            Moveout(cutter, 0.8f, true, 10f);
            _moveoutEndAction = () =>
            {
                StepEnd();
            };
            Moveout(edge, 0.8f, true, 10f);

            // StepEnd runs here immediately, while the cutter and edge are still sliding out.
            StepEnd();
        }



        void nextButtonClick()
        {
            // Finds the sibling "Step10" and gives it the maker choice before goStep(10).
            var Step = this.transform.parent.Find("Step10");
            Step.GetComponent<Step10>().SelectMakerNum = SelectMakerNum;
            goStep(10);
        }

        void PlayCrumb()
        {
            // Uses real time, unaffected by time scale: with crumbs at t = 1.0 s, calls until t =
            // 1.3 s spawn nothing.
            if (Time.realtimeSinceStartup - m_crumbTimer < m_crumbTotalTime)
            {
                return;
            }
            m_crumbTimer = Time.realtimeSinceStartup;

            // The EatCrumb prefab is loaded from Resources each time, parented beside the cutter,
            // and placed at its trigger point.
            GameObject go = Instantiate(Resources.Load("Prefab/EatCrumb")) as GameObject;
            go.transform.SetParent(cutter.transform.parent);
            go.transform.position = cutter.transform.Find("trigger").position;
            // The crumb renders on frontsortingLayerName at order 400, so it draws above the
            // waffle sprites on that layer.
            go.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = frontsortingLayerName;
            go.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 400;
            go.GetComponent<ParticleSystem>().Play();
        }
    }
}
