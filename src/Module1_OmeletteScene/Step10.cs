/*
 * Lets the player pick a drink, side dish, plate and spoon from four scroll lists, and shows each
 * choice on the scene objects. Toggle callbacks slide one list in or out and lock all toggles for
 * 1.2 seconds, a wait that Update counts down through WaitToggle. Item callbacks parse the clicked
 * item's name as a number, move the "right" marker to that item, build an asset path from the
 * number, and call StepEnd on the first choice made. When the next button fires, the lists slide
 * out, the four numbers are copied onto the sibling Step11 component, and goStep(11) is called.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace Module1_OmeletteScene
{
    public class Step10 : StepBase
    {
        public GameObject omeletteup;
        public GameObject omelettedown;
        public GameObject deco1;
        public GameObject plate;
        public GameObject spoon;
        public GameObject drink;
        public GameObject sweetplate;
        public GameObject sweet;
        public GameObject drinkScroll;
        public GameObject plateScroll;
        public GameObject sweetScroll;
        public GameObject spoonScroll;
        public GameObject toggleGroup;
        /// <summary>
        /// CloseToggle disables every toggle in this list and OpenToggle re-enables them; an empty
        /// list skips the lock entirely.
        /// </summary>
        public List<Toggle> toggleList;
        public Material drinkMaskMat1;
        public Material drinkMaskMat2;

        /// <summary>
        /// These hold the last item chosen in each list. They are used to ignore a repeat click on
        /// an item with the same name, and to take the "right" marker off the old item.
        /// </summary>
        private GameObject m_prevDrink, m_prevSweet, m_prevPlate, m_prevSpoon;
        private float m_ToggleTimer = 0f;
        /// <summary>
        /// This is the number of seconds the toggles stay disabled after each switch; WaitToggle
        /// counts m_ToggleTimer up to it.
        /// </summary>
        private float m_ToggleTotalTime = 1.2f;
        private bool m_isOnToggleWait = false;
        /// <summary>
        /// These flags mirror the toggle states, and the Switch methods compare against them to
        /// ignore callbacks that don't change anything. Drink starts true because Start opens the
        /// drink list first.
        /// </summary>
        private bool m_isOnDrink = true;
        private bool m_isOnSweet = false;
        private bool m_isOnPlate = false;
        private bool m_isOnSpoon = false;
        /// <summary>
        /// The first successful selection in any category sets this, so StepEnd is called only once
        /// for the whole step.
        /// </summary>
        private bool m_isNextReady = false;
        /// <summary>
        /// These are the chosen item numbers, parsed from item names and handed to Step11.
        /// m_SelectPlate has no initializer, so it stays 0 until a plate is picked.
        /// </summary>
        private int m_SelectDrink = 1, m_SelectSweet = 1, m_SelectPlate, m_SelectSpoon = 1;
        /// <summary>
        /// Each busy flag is set and cleared inside one Select call, so a nested call for the same
        /// category during that call returns early.
        /// </summary>
        private bool m_isSelectDrink = false;
        private bool m_isSelectSweet = false;
        private bool m_isSelectPlate = false;
        private bool m_isSelectSpoon = false;

        /// <summary>
        /// These are the food mask sizes for the two cup styles; Start fills them in and
        /// SelectDrink applies one according to the cup style.
        /// </summary>
        private Vector2 m_drink1MaskSize = Vector2.zero;
        private Vector2 m_drink2MaskSize = Vector2.zero;
        private Vector2 offsetSweet;
        /// <summary>
        /// All four Select methods share this counter, so the praise voice plays on every second
        /// successful selection, whatever the category.
        /// </summary>
        private int ClickCount = 0;//音效播放计数

        void Start()
        {
            m_drink1MaskSize = new Vector2(1.76f, 4f);
            m_drink2MaskSize = new Vector2(2.05f, 3.49f);

            if (deco1)
            {
                deco1.transform.position = omelettedown.transform.position;
            }
            if (spoon)
            {
                Movein(spoon, 0.8f, -10f);
            }
            if (drink)
            {
                Movein(drink, 0.8f, -10f);
            }
            if (sweetplate)
            {
                Movein(sweetplate, 0.8f, 10f);
            }

            if (toggleGroup)
            {
                toggleGroup.SetActive(true);

                // This locks the toggles for 1.2 s while the drink list, the one shown first,
                // slides in, just as after a switch.
                CloseToggle();
                drinkScroll.GetComponent<ScrollRectExtends>().Init();
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1f, 0f);
            }

            // The handler is registered once here; it passes the choices to Step11 and leaves this
            // step.
            _nextButtonClick += nextButtonClick;
        }

        void Update()
        {
            // Update only drives the timer that re-enables the toggles; all selection work happens
            // in the UI callbacks.
            WaitToggle();
        }

        /// <summary>
        /// The four Switch methods share one pattern. Each ignores a callback whose isOn already
        /// matches the stored flag, stores the new state, locks every toggle, then slides this
        /// category's list in with a sound, or slides it out.
        /// </summary>
        public void SwitchDrinks(Toggle tog)
        {
            if (tog.isOn == m_isOnDrink)
            {
                return;
            }

            m_isOnDrink = tog.isOn;
            // Locking here stops the player from switching again for 1.2 s after the list starts
            // moving.
            CloseToggle();
            if (tog.isOn)
            {
                drinkScroll.GetComponent<ScrollRectExtends>().Init();
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1f, 0f);
            }
            else
            {
                // A single list sliding out passes false; nextButtonClick passes true for every
                // active list when it leaves the step.
                drinkScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
            }
        }

        public void SwitchSweet(Toggle tog)
        {
            if (tog.isOn == m_isOnSweet)
            {
                return;
            }

            m_isOnSweet = tog.isOn;
            CloseToggle();
            if (tog.isOn)
            {
                sweetScroll.GetComponent<ScrollRectExtends>().Init();
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1f, 0f);
            }
            else
            {
                sweetScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
            }
        }

        public void SwitchPlate(Toggle tog)
        {
            if (tog.isOn == m_isOnPlate)
            {
                return;
            }

            m_isOnPlate = tog.isOn;
            CloseToggle();
            if (tog.isOn)
            {
                plateScroll.GetComponent<ScrollRectExtends>().Init();
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1f, 0f);
            }
            else
            {
                plateScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
            }
        }

        public void SwitchSpoon(Toggle tog)
        {
            if (tog.isOn == m_isOnSpoon)
            {
                return;
            }

            m_isOnSpoon = tog.isOn;
            CloseToggle();
            if (tog.isOn)
            {
                spoonScroll.GetComponent<ScrollRectExtends>().Init();
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1f, 0f);
            }
            else
            {
                spoonScroll.GetComponent<ScrollRectExtends>().DisappearFunc(false);
            }
        }

        /// <summary>
        /// Besides disabling the toggles, this sets the wait flag that Update polls. With an empty
        /// toggleList nothing is disabled and no wait starts.
        /// </summary>
        private void CloseToggle()
        {
            if (toggleList.Count > 0)
            {
                for (int i = 0; i < toggleList.Count; i++)
                {
                    toggleList[i].enabled = false;
                }

                m_isOnToggleWait = true;
            }
        }

        private void OpenToggle()
        {
            if (toggleList.Count > 0)
            {
                for (int i = 0; i < toggleList.Count; i++)
                {
                    toggleList[i].enabled = true;
                }
            }
        }

        /// <summary>
        /// The timer adds frame time until it reaches m_ToggleTotalTime, then the flag and timer
        /// are cleared and all toggles are re-enabled. Calling CloseToggle again during the wait
        /// does not reset m_ToggleTimer, so the toggles reopen 1.2 s after the first lock. For
        /// example, at 60 fps the timer reaches 1.2 after about 72 frames, and the toggles reopen
        /// on the following frame.
        /// </summary>
        private void WaitToggle()
        {
            if (!m_isOnToggleWait)
            {
                return;
            }

            if (m_ToggleTimer >= m_ToggleTotalTime)
            {
                m_isOnToggleWait = false;
                m_ToggleTimer = 0f;
                OpenToggle();
            }
            else
            {
                m_ToggleTimer += Time.deltaTime;
            }
        }

        /// <summary>
        /// The four Select methods share one flow. A click on the item already chosen is ignored,
        /// the list's RewardManager may claim the click, and re-entry is guarded. Then the item's
        /// name is parsed as the number, the click sound and alternating praise play, the "right"
        /// marker moves, the scene object is restyled, and the step ends on the first choice. Item
        /// names must be integer strings for int.Parse.
        /// </summary>
        public void SelectDrink(GameObject go)
        {
            if (m_prevDrink != null && m_prevDrink.name == go.name)
            {
                return;
            }

            Debug.Log("======OnClickCallback");
            RewardManager rewardManager = drinkScroll.GetComponent<RewardManager>();
            if (rewardManager != null)
            {
                // When Requeset returns true, the click ends here, before the busy flag, sound or
                // marker, so the item is not selected and m_prevDrink stays unchanged.
                bool isReward = rewardManager.Requeset(go, 0);
                Debug.Log("======request===" + isReward);
                if (isReward)
                {
                    return;
                }
            }
            if (m_isSelectDrink)
            {
                return;
            }
            m_isSelectDrink = true;
            m_SelectDrink = int.Parse(go.name);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1, 0f);
            if (ClickCount >= 1)
            {
                ClickCount = 0;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Great1_1(), 1, 0f);
            }
            else
            {
                ClickCount++;
            }

            // The previous item's "right" child is hidden and the new item's is shown, so only one
            // item per list carries the marker.
            if (m_prevDrink != null)
            {
                m_prevDrink.transform.Find("right").gameObject.SetActive(false);
            }
            go.transform.Find("right").gameObject.SetActive(true);
            m_prevDrink = go;

            // For example, name "12" gives index1 2 and index2 2: cup2 assets, the second mask, no
            // cream, and content path cup2_2. Name "5" gives cup1 with cream, and "8" gives cup1
            // without cream. Numbers 20 and up give index1 of 3 or more, which matches neither
            // branch, so only the content image changes.
            int index1 = m_SelectDrink / 10 + 1;// 杯子款式
            int index2 = m_SelectDrink % 10;// 杯子内容物
            string body1 = "1omellette_cut/decoration/drink/cup1_down.png";
            string front1 = "1omellette_cut/decoration/drink/cup1_on.png";
            string body2 = "1omellette_cut/decoration/drink/cup2_down.png";
            string front2 = "1omellette_cut/decoration/drink/cup2_on.png";

            if (index1 == 1)
            {
                drink.GetComponent<Container>().maskMat = drinkMaskMat1;
                drink.GetComponent<Container>().m_foodMaskSize = m_drink1MaskSize;
                drink.GetComponent<Container>().AddFront(front1);
                drink.GetComponent<Container>().AddBody(body1);

                if (index2 == 8 || index2 == 9 || index2 == 0)
                {
                    drink.transform.Find("Cream").gameObject.SetActive(false);
                }
                else
                {
                    drink.transform.Find("Cream").gameObject.SetActive(true);
                }
            }
            if (index1 == 2)
            {
                drink.GetComponent<Container>().maskMat = drinkMaskMat2;
                drink.GetComponent<Container>().m_foodMaskSize = m_drink2MaskSize;
                drink.GetComponent<Container>().AddFront(front2);
                drink.GetComponent<Container>().AddBody(body2);
				drink.transform.Find("Cream").gameObject.SetActive(false);
            }

            string url = "1omellette_cut/decoration/drink/cup" + index1 + "_" + index2 + ".png";
            drink.GetComponent<Container>().PourFood();
            drink.GetComponent<Container>().AddFood(url);

            // Only the first selection in any category calls StepEnd; later picks just restyle the
            // scene.
            if (!m_isNextReady)
            {
                m_isNextReady = true;
                StepEnd();
            }

            m_isSelectDrink = false;
        }

        public void SelectSweet(GameObject go)
        {
            if (m_prevSweet != null && m_prevSweet.name == go.name)
            {
                return;
            }

            Debug.Log("======OnClickCallback");
            RewardManager rewardManager = sweetScroll.GetComponent<RewardManager>();
            if (rewardManager != null)
            {
                bool isReward = rewardManager.Requeset(go, 0);
                Debug.Log("======request===" + isReward);
                if (isReward)
                {
                    return;
                }
            }
            if (m_isSelectSweet)
            {
                return;
            }
            m_isSelectSweet = true;
            m_SelectSweet = int.Parse(go.name);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1, 0f);
            if (ClickCount >= 1)
            {
                ClickCount = 0;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Great1_1(), 1, 0f);
            }
            else
            {
                ClickCount++;
            }

            if (m_prevSweet != null)
            {
                m_prevSweet.transform.Find("right").gameObject.SetActive(false);
            }
            go.transform.Find("right").gameObject.SetActive(true);
            m_prevSweet = go;
            string url = "1omellette_cut/decoration/Sidedishes/" + m_SelectSweet + ".png";
            sweet.GetComponent<DynamicAsset>().url = url;

            // This sets the vertical offset of the sweet on its plate. Numbers 1 to 9 sit at 0.25,
            // except 4 and 5 at 0.5. Numbers 10 and up sit at 0.8, except 11 at 0.25 and 19 at 1.
            // Step11.Start repeats this table, so both must change together.
            if (m_SelectSweet < 10)// y 为 0.25/0.5
            {
                offsetSweet = new Vector2(0, 0.25f);
                if (m_SelectSweet == 4 || m_SelectSweet == 5)
                {
                    offsetSweet = new Vector2(0, 0.5f);
                }
            }
            else
            {
                offsetSweet = new Vector2(0, 0.8f);
                if (m_SelectSweet == 11)
                {
                    offsetSweet = new Vector2(0, 0.25f);
                }
                if (m_SelectSweet == 19)
                {
                    offsetSweet = new Vector2(0, 1f);
                }
            }

            sweet.transform.localPosition = offsetSweet;

            if (!m_isNextReady)
            {
                m_isNextReady = true;
                StepEnd();
            }

            m_isSelectSweet = false;
        }

        public void SelectPlate(GameObject go)
        {
            if (m_prevPlate != null && m_prevPlate.name == go.name)
            {
                return;
            }

            Debug.Log("======OnClickCallback");
            RewardManager rewardManager = plateScroll.GetComponent<RewardManager>();
            if (rewardManager != null)
            {
                bool isReward = rewardManager.Requeset(go, 0);
                Debug.Log("======request===" + isReward);
                if (isReward)
                {
                    return;
                }
            }
            if (m_isSelectPlate)
            {
                return;
            }
            m_isSelectPlate = true;
            m_SelectPlate = int.Parse(go.name);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1, 0f);
            if (ClickCount >= 1)
            {
                ClickCount = 0;
                // Plate and spoon picks use the Great1_2 praise and drink and sweet picks use
                // Great1_1, but all of them share the same counter.
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Great1_2(), 1, 0f);
            }
            else
            {
                ClickCount++;
            }

            if (m_prevPlate != null)
            {
                m_prevPlate.transform.Find("right").gameObject.SetActive(false);
            }
            go.transform.Find("right").gameObject.SetActive(true);
            m_prevPlate = go;
            // Plate and spoon choices only swap the DynamicAsset url; for example, plate 3 gives
            // plate/3.png.
            string url = "1omellette_cut/decoration/plate/" + m_SelectPlate + ".png";
            plate.GetComponent<DynamicAsset>().url = url;

            if (!m_isNextReady)
            {
                m_isNextReady = true;
                StepEnd();
            }

            m_isSelectPlate = false;
        }

        public void SelectSpoon(GameObject go)
        {
            if (m_prevSpoon != null && m_prevSpoon.name == go.name)
            {
                return;
            }

            Debug.Log("======OnClickCallback");
            RewardManager rewardManager = spoonScroll.GetComponent<RewardManager>();
            if (rewardManager != null)
            {
                bool isReward = rewardManager.Requeset(go, 0);
                Debug.Log("======request===" + isReward);
                if (isReward)
                {
                    return;
                }
            }
            if (m_isSelectSpoon)
            {
                return;
            }
            m_isSelectSpoon = true;
            m_SelectSpoon = int.Parse(go.name);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1, 0f);
            if (ClickCount >= 1)
            {
                ClickCount = 0;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Great1_2(), 1, 0f);
            }
            else
            {
                ClickCount++;
            }

            if (m_prevSpoon != null)
            {
                m_prevSpoon.transform.Find("right").gameObject.SetActive(false);
            }
            go.transform.Find("right").gameObject.SetActive(true);
            m_prevSpoon = go;
            string url = "1omellette_cut/decoration/spoon/" + m_SelectSpoon + ".png";
            spoon.GetComponent<DynamicAsset>().url = url;

            if (!m_isNextReady)
            {
                m_isNextReady = true;
                StepEnd();
            }

            m_isSelectSpoon = false;
        }

        /// <summary>
        /// This hides the toggle bar, locks the toggles, and slides out only the lists that are
        /// currently active, passing true instead of the false used when switching.
        /// </summary>
        private void nextButtonClick()
        {
            if (toggleGroup)
            {
                toggleGroup.SetActive(false);
                CloseToggle();
                if (drinkScroll.activeSelf)
                {
                    drinkScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
                }
                if (plateScroll.activeSelf)
                {
                    plateScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
                }
                if (spoonScroll.activeSelf)
                {
                    spoonScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
                }
                if (sweetScroll.activeSelf)
                {
                    sweetScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
                }

            }
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_clock_claps, 1, 0f);
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_voila_cant_wait_to_try, 1, 0f);

            // Step11 must be a sibling named "Step11" under the same parent, or Find returns null
            // and the next line throws. Step11's Start reads these four fields, so they are
            // written before goStep(11). m_SelectPlate is 0 here if no plate was picked.
            Transform Step11tf = transform.parent.Find("Step11");
            Step11tf.GetComponent<Step11>().m_SelectDrink = m_SelectDrink;
            Step11tf.GetComponent<Step11>().m_SelectPlate = m_SelectPlate;
            Step11tf.GetComponent<Step11>().m_SelectSpoon = m_SelectSpoon;
            Step11tf.GetComponent<Step11>().m_SelectSweet = m_SelectSweet;
            goStep(11);
        }

    }
}
