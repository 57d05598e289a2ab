/*
 * Folds the decorated omelette on one click. The flat omelette is swapped for lower and upper
 * halves, toppings are moved or removed to fit the fold, and a win particle effect plays before
 * StepEnd. The next button moves to step 10.
 */
using UnityEngine;
using DG.Tweening;

namespace Module1_OmeletteScene
{
    public class Step9 : StepBase
    {
        public GameObject omelette;
        public GameObject omeletteup;
        public GameObject omelettedown;

        public GameObject deco1;

        /// <summary>
        /// Set on the first click so the fold runs only once.
        /// </summary>
        bool m_isFold = false;
        void Start()
        {
            _nextButtonClick += nextButtonClick;
            if (deco1)
            {
                deco1.transform.position = omelette.transform.position;
            }



            GuideManager.Instance.ShowGuideTouch(omelette.transform.position);
        }

        void Update()
        {

        }


        public void OnClickOmelette()
        {
            if (m_isFold)
                return;

            m_isFold = true;
            //清除小手动画

            GuideManager.Instance.RemoveGuideTouch();

            //翻转动画
            omelette.SetActive(false);
            omelettedown.SetActive(true);
            // Toppings are adjusted after the lower half is shown and before the upper half
            // appears.
            OverTurnDec();
            omeletteup.SetActive(true);
            // The effect is parented to the upper half at its local origin and drawn on the UI
            // sorting layer at order 100.
            GameObject go = GameObject.Instantiate(Resources.Load("Prefab/Win") as GameObject);
            go.transform.SetParent(omeletteup.transform);
            go.GetComponent<Particle2DSystem>().sortingLayerName = "UI";
            go.GetComponent<Particle2DSystem>().sortingOrder = 100;
            go.GetComponent<Particle2DSystem>().Play();
            go.GetComponent<Particle2DSystem>().transform.localPosition = Vector3.zero;

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);

            StepEnd();

        }

        void OverTurnDec()
        {

            for (int i = 0; i < deco1.transform.childCount; ++i)
            {
                float offsetX = 0;

                // Toppings left of -0.3 move to -0.3 - x. For example, x = -1 moves to 0.7 and is
                // kept, while x = -0.5 moves to 0.2 and is removed by the check below.
                if (deco1.transform.GetChild(i).localPosition.x + 0.3f < 0)
                {
					if (deco1.transform.GetChild(i).GetComponent<DynamicAsset>().url == "1omellette_cut/make3/1/1.png")
					{
						offsetX = -0.3f - deco1.transform.GetChild(i).localPosition.x;
					}
					else
					{
						offsetX = -0.3f - deco1.transform.GetChild(i).localPosition.x;
					}
					deco1.transform.GetChild(i).localPosition = new Vector3(offsetX, deco1.transform.GetChild(i).localPosition.y, deco1.transform.GetChild(i).localPosition.z);
                }

                // Reads the position after any move, so anything now left of 0.3 is destroyed. Net
                // effect: toppings that started between about -0.6 and 0.3 are removed, those
                // further left are moved, and those from 0.3 up stay.
                if (deco1.transform.GetChild(i).localPosition.x < 0.3f)
                {
                    Destroy(deco1.transform.GetChild(i).gameObject);
                }
            }
        }


        #region StepBase
        void nextButtonClick()
        {
            goStep(10);
        }

        #endregion
    }
}
