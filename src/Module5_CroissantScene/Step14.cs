/*
 * Steps through five piece objects, showing one at a time, with each OnScroll call advancing one
 * stage. A sequence waits 0.5 seconds, swaps the visible piece and waits another 0.5 seconds. It
 * then either shows a touch guide on the new piece and accepts the next call, or, after the fourth
 * call, plays the voice and ends the step. m_isScroll blocks calls while a swap is in progress and
 * stays set after the last one.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace Module5_CroissantScene
{
    public class Step14 : StepBase
    {
        public GameObject piece1;
        public GameObject piece2;
        public GameObject piece3;
        public GameObject piece4;
        public GameObject piece5;

        bool m_isScroll = false;
        int m_scrollCount = 0;


        /// <summary>
        /// Starts at piece1 with the rest hidden. piece1 is read for the touch guide without a null
        /// check.
        /// </summary>
        void Start()
        {
            if (piece1)
            {
                piece1.SetActive(true);
            }
            if (piece2)
            {
                piece2.SetActive(false);
            }
            if (piece3)
            {
                piece3.SetActive(false);
            }
            if (piece4)
            {
                piece4.SetActive(false);
            }
            if (piece5)
            {
                piece5.SetActive(false);
            }
            GuideManager.Instance.ShowGuideTouch(piece1.transform.position, true);

            _nextButtonClick += nextButtonClick;
        }

        void Update()
        {

        }

        /// <summary>
        /// Example: the third call raises m_scrollCount to 3, swaps piece3 for piece4, then shows
        /// the guide on piece4 and clears m_isScroll. The fourth call shows piece5 and ends the
        /// step with m_isScroll left true, so later calls are ignored.
        /// </summary>
        public void OnScroll()
        {
            if(m_isScroll){
                return;
            }
            m_isScroll = true;
            m_scrollCount++;

            GuideManager.Instance.RemoveGuideTouch();
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button);

            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(0.5f);
            // m_scrollCount is read when the callback runs, not when it is created; the m_isScroll
            // guard stops it from changing in between.
            seq.AppendCallback(()=>{
                switch(m_scrollCount){
                    case 1:{
                        piece1.SetActive(false);
                        piece2.SetActive(true);
                        break;
                    }
                    case 2:{
                        piece2.SetActive(false);
                        piece3.SetActive(true);
                        break;
                    }
                    case 3:{
                        piece3.SetActive(false);
                        piece4.SetActive(true);
                        break;
                    }
                    case 4:{
                        piece4.SetActive(false);
                        piece5.SetActive(true);
                        break;
                    }
                }
            });
            seq.AppendInterval(0.5f);
            seq.AppendCallback(()=>{
                if(m_scrollCount>=4){
                    AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_well_done);

                    StepEnd();
                }
                else{
                    switch(m_scrollCount){
                        case 1:{
                            GuideManager.Instance.ShowGuideTouch(piece2.transform.position, true);
                            break;
                        }
                        case 2:{
                            GuideManager.Instance.ShowGuideTouch(piece3.transform.position, true);
                            break;
                        }
                        case 3:{
                            GuideManager.Instance.ShowGuideTouch(piece4.transform.position, true);
                            break;
                        }
                    }
                    m_isScroll = false;
                }
            });
        }

        /// <summary>
        /// The Next button leads to step 15.
        /// </summary>
        void nextButtonClick()
        {
            goStep(15);
        }
    }
}
