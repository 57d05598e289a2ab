/*
 * Handles the filling choice. Each button passed to SelectFilling must be named with an integer,
 * which selects the filling image and has a child named right that acts as its tick. The first
 * accepted choice finishes the menu item and ends the step; later choices only swap the image and
 * the tick. The Next button copies the chosen filling into sibling steps 14, 15 and 16 before
 * moving on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Module5_CroissantScene
{
    public class Step13 : StepBase
    {
        public GameObject filling;
        public GameObject fillingScroll;

        GameObject m_prevFilling;

        bool m_isSelectFilling = false;
        bool m_isNextReady = false;

        /// <summary>
        /// Stays -1 until a choice is accepted; afterwards it holds the parsed button name.
        /// </summary>
        int m_SelectFilling = -1;
        int ClickCount = 0;

        void Start()
        {
            if (fillingScroll)
            {
                fillingScroll.GetComponent<ScrollRectExtends>().Init();

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in);

                AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_now_choose_the_filling);           
            }

            _nextButtonClick += nextButtonClick;
        }


        void Update()
        {

        }


        /// <summary>
        /// Skips a click on the current choice, and any choice for which RewardManager.Requeset
        /// returns true. int.Parse throws on a non-numeric name. ClickCount alternates, so every
        /// second accepted choice plays the extra praise: the first choice moves the count from 0
        /// to 1 in silence, and the second resets it to 0 and plays the sound.
        /// </summary>
        public void SelectFilling(GameObject go)
        {
            if (m_prevFilling != null)
            {
                if (m_prevFilling.name == go.name)
                {
                    return;
                }
            }

            Debug.Log("======OnClickCallback");

            RewardManager rm = fillingScroll.GetComponent<RewardManager>();
            if (rm != null)
            {
                bool b = rm.Requeset(go);
                Debug.Log("======request==="+b);
                if (b)
                {
                    return;
                }
            }

            if (m_isSelectFilling)
            {
                return;
            }
            m_isSelectFilling = true;

            m_SelectFilling = int.Parse(go.name);

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button);

            if(ClickCount>=1){
                ClickCount = 0;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Great5_1());
            }
            else{
                ClickCount++;
            }

            if (m_prevFilling != null)
            {
                m_prevFilling.transform.Find("right").gameObject.SetActive(false);
            }
            go.transform.Find("right").gameObject.SetActive(true);
            m_prevFilling = go;

            // Example: a button named 3 gives 5Chocolate_Croissant_cut/13/filling/3.png.
            string url = "5Chocolate_Croissant_cut/13/filling/" + m_SelectFilling + ".png";
            filling.GetComponent<DynamicAsset>().url = url;

            // Only the first accepted choice marks fillings30g finished and calls StepEnd.
            if (!m_isNextReady)
            {
                m_isNextReady = true;

                if (menuLayer)
                {
                    menuLayer.MakeFinish(MenuLayer.fillings30g);
                }

                StepEnd();
            }

            m_isSelectFilling = false;
        }

        protected override void StepEnd()
        {
            base.StepEnd();
        }

        /// <summary>
        /// Finds siblings under the same parent by fixed names; Transform.Find returns null when a
        /// name doesn't match, which makes the next access throw. The Step14 pieces reuse the exact
        /// filling url, the Step15 croissant gets a path built from the number, and Step16 receives
        /// the number itself.
        /// </summary>
        void nextButtonClick()
        {
            if (fillingScroll)
            {
                fillingScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
            }

            var piece1 = transform.parent.Find("Step14").Find("Choppingboard").Find("Piece1").Find("Filling");
            var piece2 = transform.parent.Find("Step14").Find("Choppingboard").Find("Piece2").Find("Filling");
            var croissant = transform.parent.Find("Step15").Find("OvenWare").Find("Croissant").Find("Filling");

            var step16 = transform.parent.Find("Step16");

            piece1.GetComponent<DynamicAsset>().url = filling.GetComponent<DynamicAsset>().url;
            piece2.GetComponent<DynamicAsset>().url = filling.GetComponent<DynamicAsset>().url;
            croissant.GetComponent<DynamicAsset>().url = "5Chocolate_Croissant_cut/15-17/" + m_SelectFilling + ".png";
            step16.GetComponent<Step16>().m_SelectFilling = m_SelectFilling;

            goStep(14);
        }
    }
}
