/*
 * Routes taps on a fixed set of named child buttons to scene changes, popups and Messenger events,
 * and shows or hides those buttons in answer to Messenger events. Start looks each button up by
 * child name and attaches OnClickCallback, which passes an enable gate and a half-second debounce
 * before choosing an action by the tapped object's name. OnEnable and OnDisable add and remove the
 * Messenger handlers, most of which funnel into ShowButton to animate a button in or out. Start
 * also records the Next button's position and the Menu button's scale, which later slide and pulse
 * animations use as their base.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;

public class GameUIManager : MonoBehaviour
{
    /// <summary>
    /// ShowUILayer acts only on HomeUI; NormalUI or ShareUI leaves every button as it is.
    /// </summary>
    public enum GameUIType
    {
        HomeUI,
        NormalUI,
        ShareUI
    }

    /// <summary>
    /// Messenger event names. The SHOW and HIDE names, with JUMP_MENU, ENABLE_NEXT and
    /// DISABLE_NEXT, are listened for in OnEnable; the CLICK names for Next, Reset, Eat, EatAgain,
    /// Start and Menu are dispatched from OnClickCallback.
    /// </summary>
    public const string EVENT_CLICK_NEXT_BTN = "EVENT_CLICK_NEXT_BTN";
    public const string EVENT_SHOW_NEXT_BTN = "EVENT_SHOW_NEXT_BTN";
    public const string EVENT_HIDE_NEXT_BTN = "EVENT_HIDE_NEXT_BTN";

    public const string EVENT_CLICK_RESET_BTN = "EVENT_CLICK_RESET_BTN";
    public const string EVENT_SHOW_RESET_BTN = "EVENT_SHOW_RESET_BTN";
    public const string EVENT_HIDE_RESET_BTN = "EVENT_HIDE_RESET_BTN";

    public const string EVENT_CLICK_EAT_BTN = "EVENT_CLICK_EAT_BTN";
    public const string EVENT_SHOW_EAT_BTN = "EVENT_SHOW_EAT_BTN";
    public const string EVENT_HIDE_EAT_BTN = "EVENT_HIDE_EAT_BTN";

    public const string EVENT_CLICK_EATAGAIN_BTN = "EVENT_CLICK_EATAGAIN_BTN";
    public const string EVENT_SHOW_EATAGAIN_BTN = "EVENT_SHOW_EATAGAIN_BTN";
    public const string EVENT_HIDE_EATAGAIN_BTN = "EVENT_HIDE_EATAGAIN_BTN";

    public const string EVENT_CLICK_START_BTN = "EVENT_CLICK_START_BTN";
    public const string EVENT_SHOW_START_BTN = "EVENT_SHOW_START_BTN";
    public const string EVENT_HIDE_START_BTN = "EVENT_HIDE_START_BTN";

    public const string EVENT_CLICK_HOME_BTN = "EVENT_CLICK_HOME_BTN";
    public const string EVENT_SHOW_HOME_BTN = "EVENT_SHOW_HOME_BTN";
    public const string EVENT_HIDE_HOME_BTN = "EVENT_HIDE_HOME_BTN";

    public const string EVENT_CLICK_MENU_BTN = "EVENT_CLICK_MENU_BTN";
    public const string EVENT_SHOW_MENU_BTN = "EVENT_SHOW_MENU_BTN";
    public const string EVENT_HIDE_MENU_BTN = "EVENT_HIDE_MENU_BTN";
    public const string EVENT_JUMP_MENU_BTN = "EVENT_JUMP_MENU_BTN";

    public const string EVENT_ENABLE_NEXT = "EVENT_ENABLE_NEXT";
    public const string EVENT_DISABLE_NEXT = "EVENT_DISABLE_NEXT";

    /// <summary>
    /// These must equal the child GameObject names exactly, since GetButton finds buttons by them
    /// and OnClickCallback picks its action by comparing the tapped object's name with them.
    /// </summary>
    public const string HomeStartStr = "Btn_Start";
    public const string StartStr = "Btn_Play";
    public const string HomeShopStr = "Btn_Shop";
    public const string HomeRateStr = "Btn_Rateus";
    public const string HomePolicyStr = "Btn_Policy";

    public const string NextStr = "Btn_Next";
    public const string BackStr = "Btn_Back";
    public const string ResetStr = "Btn_Reset";
    public const string HomeStr = "Btn_Home";
    public const string PhotoStr = "Btn_Photo";
    public const string ShareHomeStr = "Btn_Share_Home";
    public const string EatStr = "Btn_Eat";
    public const string ServeStr = "Btn_Serve";
    public const string EatAgainStr = "Btn_EatAgain";
    public const string MoreGameStr = "Btn_MoreGame";
    public const string MenuStr = "Btn_Menu";

    /// <summary>
    /// onClick runs for every tap that passes the enable and debounce gates, after the button's own
    /// action; onServe receives the Serve button when it is tapped.
    /// </summary>
    public System.Action<GameObject> onClick;
    public System.Action<GameObject> onReset;
    public System.Action<GameObject> onEat;
    public System.Action<GameObject> onEatAgain;
    public System.Action<GameObject> onServe;

    /// <summary>
    /// Gate for all button taps. Start, Home and Serve set it false so no later taps are handled;
    /// nothing in this class sets it back to true.
    /// </summary>
    public bool m_btnEnable = true;
    /// <summary>
    /// Chooses where Home leads: true saves level progress and opens the choose scene, false opens
    /// the home scene.
    /// </summary>
    public bool m_btnHomeMap = true;

    /// <summary>
    /// Next button's world position from Start: where it slides back to, and the origin of its
    /// 2-unit slide to the right.
    /// </summary>
    private Vector3 m_btnNextPos = Vector3.zero;

    /// <summary>
    /// Debounce flag, true from an accepted tap until 0.5 seconds later; taps on any button in
    /// between are ignored.
    /// </summary>
    bool m_btnClick = false;

    /// <summary>
    /// Menu button's local scale from Start, the base JumpMenuBtn multiplies.
    /// </summary>
    private Vector3 m_originalScale = Vector3.one;

    /// <summary>
    /// Whether a Next tap slides the button and dispatches EVENT_CLICK_NEXT_BTN; set by the
    /// ENABLE_NEXT and DISABLE_NEXT events, it does not affect visibility.
    /// </summary>
    bool m_btnNext = true;

    void Start()
    {
        // Names not found under this transform are skipped by the null check below, so a layout
        // may hold any subset of these buttons.
        List<string> buttonList = new List<string>();
        buttonList.Add(HomeStartStr);
        buttonList.Add(HomeShopStr);
        buttonList.Add(HomeRateStr);
        buttonList.Add(HomePolicyStr);
        buttonList.Add(NextStr);
        buttonList.Add(BackStr);
        buttonList.Add(ResetStr);
        buttonList.Add(HomeStr);
        buttonList.Add(PhotoStr);
        buttonList.Add(EatStr);
        buttonList.Add(ServeStr);
        buttonList.Add(EatAgainStr);
        buttonList.Add(MoreGameStr);
        buttonList.Add(StartStr);
        buttonList.Add(MenuStr);

        foreach (string buttonName in buttonList)
        {
            GameObject btnObj = GetButton(buttonName);

            if (btnObj)
            {
                MyEventTriggerListener.Get(btnObj).OnClick += OnClickCallback;
            }
        }

        // Captured once, so the Next button must be at its resting place when Start runs.
        GameObject nextBtnObj = GetButton(NextStr);
        if (nextBtnObj)
        {
            m_btnNextPos = nextBtnObj.transform.position;
        }
		
		GameObject menuBtnObj = GetButton(MenuStr);
		if (menuBtnObj)
        {
            m_originalScale = menuBtnObj.transform.localScale;
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Each handler added here is removed in OnDisable with the same event and method; the two
    /// lists must stay in step so a disabled manager stops reacting.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener(EVENT_SHOW_NEXT_BTN, ShowNextBtn);
        Messenger.AddListener(EVENT_HIDE_NEXT_BTN, HideNextBtn);
        Messenger.AddListener(EVENT_SHOW_RESET_BTN, ShowResetBtn);
        Messenger.AddListener(EVENT_HIDE_RESET_BTN, HideResetBtn);
        Messenger.AddListener(EVENT_SHOW_EAT_BTN, ShowEatBtn);
        Messenger.AddListener(EVENT_HIDE_EAT_BTN, HideEatBtn);
        Messenger.AddListener(EVENT_SHOW_EATAGAIN_BTN, ShowEatAgainBtn);
        Messenger.AddListener(EVENT_HIDE_EATAGAIN_BTN, HideEatAgainBtn);
        Messenger.AddListener(EVENT_SHOW_START_BTN, ShowStartBtn);
        Messenger.AddListener(EVENT_HIDE_START_BTN, HideStartBtn);
        Messenger.AddListener(EVENT_SHOW_HOME_BTN, ShowHomeBtn);
        Messenger.AddListener(EVENT_HIDE_HOME_BTN, HideHomeBtn);
        Messenger.AddListener(EVENT_SHOW_MENU_BTN, ShowMenuBtn);
        Messenger.AddListener(EVENT_HIDE_MENU_BTN, HideMenuBtn);
        Messenger.AddListener(EVENT_JUMP_MENU_BTN, JumpMenuBtn);
        Messenger.AddListener(EVENT_ENABLE_NEXT, EnableBtn);
        Messenger.AddListener(EVENT_DISABLE_NEXT, DisableBtn);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(EVENT_SHOW_NEXT_BTN, ShowNextBtn);
        Messenger.RemoveListener(EVENT_HIDE_NEXT_BTN, HideNextBtn);
        Messenger.RemoveListener(EVENT_SHOW_RESET_BTN, ShowResetBtn);
        Messenger.RemoveListener(EVENT_HIDE_RESET_BTN, HideResetBtn);
        Messenger.RemoveListener(EVENT_SHOW_EAT_BTN, ShowEatBtn);
        Messenger.RemoveListener(EVENT_HIDE_EAT_BTN, HideEatBtn);
        Messenger.RemoveListener(EVENT_SHOW_EATAGAIN_BTN, ShowEatAgainBtn);
        Messenger.RemoveListener(EVENT_HIDE_EATAGAIN_BTN, HideEatAgainBtn);
        Messenger.RemoveListener(EVENT_SHOW_START_BTN, ShowStartBtn);
        Messenger.RemoveListener(EVENT_HIDE_START_BTN, HideStartBtn);
        Messenger.RemoveListener(EVENT_SHOW_HOME_BTN, ShowHomeBtn);
        Messenger.RemoveListener(EVENT_HIDE_HOME_BTN, HideHomeBtn);
        Messenger.RemoveListener(EVENT_SHOW_MENU_BTN, ShowMenuBtn);
        Messenger.RemoveListener(EVENT_HIDE_MENU_BTN, HideMenuBtn);
        Messenger.RemoveListener(EVENT_JUMP_MENU_BTN, JumpMenuBtn);
        Messenger.RemoveListener(EVENT_ENABLE_NEXT, EnableBtn);
        Messenger.RemoveListener(EVENT_DISABLE_NEXT, DisableBtn);
    }

    /// <summary>
    /// The enable gate is checked before the debounce, so taps while disabled don't start the 0.5
    /// second lock.
    /// </summary>
    void OnClickCallback(GameObject go, PointerEventData eventData)
    {
        if (!m_btnEnable)
        {
            return;
        }

        if (m_btnClick)
        {
            return;
        }
        m_btnClick = true;

        Sequence seq = DOTween.Sequence();

        // Dispatch is by GameObject name, so renaming a button in the scene drops it to the
        // default case.
        switch (go.name)
        {
            case (HomeStartStr):
                // Locks all buttons, plays the bell, centres a particle effect on the Start
                // button, and changes scene after 1.5 seconds.
                m_btnEnable = false;
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_shop_door_bell, 1f, 0f);

                GameObject go1 = GameObject.Instantiate(Resources.Load("Prefab/Start") as GameObject);
                go1.transform.SetParent(go.transform);
                go1.GetComponent<Particle2DSystem>().sortingLayerName = "UI";
                go1.GetComponent<Particle2DSystem>().sortingOrder = 100;
                go1.GetComponent<Particle2DSystem>().Play();
                go1.GetComponent<Particle2DSystem>().transform.localPosition = Vector3.zero;

                MySceneManager.Instance.ReplaceScene("0_3_ChooseScene", 1.5f, false);
                break;
            case (HomeShopStr):
                // Passing false keeps the shop prefab's own local position and scale under the
                // root Canvas.
                GameObject go2 = GameObject.Instantiate(Resources.Load("Prefab/ShopLayer") as GameObject);
                go2.transform.SetParent(GameObject.Find("/Canvas").transform, false);
                break;
            case (HomeRateStr):
                RateUsPopUp.CreateAlert();
                break;
            case (HomePolicyStr):
                if (!string.IsNullOrEmpty("https://www.policy-site.example/privacy/"))
                {
                    Application.OpenURL("https://www.policy-site.example/privacy/");
                }
                break;
            case (NextStr):
                // Example: if Start recorded x = 3, the button slides to x = 5 over one second;
                // ShowNextBtn later kills that tween and returns it to x = 3.
                if (m_btnNext)
                {
                    GameObject btnObj = GetButton(NextStr);
                    if (btnObj)
                    {
                        btnObj.transform.DOMoveX(m_btnNextPos.x + 2f, 1);
                    }
                    Messenger.DispatchEvent(EVENT_CLICK_NEXT_BTN);
                }
                break;
            case (BackStr):
                break;
            case (ResetStr):
                Messenger.DispatchEvent(EVENT_CLICK_RESET_BTN);
                break;
            case (HomeStr):
                if (m_btnHomeMap)
                {
                    m_btnEnable = false;
                    UnlockManager.instance.SaveLvCompleteCount();
                    MySceneManager.Instance.ReplaceScene("0_3_ChooseScene", 1, false);
                }
                else
                {
                    m_btnEnable = false;
                    MySceneManager.Instance.ReplaceScene("0_1_HomeScene", 1, false);
                }
                break;
            case (PhotoStr):
                break;
            case (EatStr):
                Messenger.DispatchEvent(EVENT_CLICK_EAT_BTN);
                break;
            case (EatAgainStr):
                Messenger.DispatchEvent(EVENT_CLICK_EATAGAIN_BTN);
                break;
            case (ServeStr):
                // Locks further taps and passes the button to onServe if anything has subscribed.
                m_btnEnable = false;
                if (onServe != null)
                {
                    onServe.Invoke(go);
                }
                break;
            case StartStr:
                Messenger.DispatchEvent(EVENT_CLICK_START_BTN);
                break;
            case MenuStr:
                Messenger.DispatchEvent(EVENT_CLICK_MENU_BTN);
                break;
            default:
                break;
        }

        if (onClick != null)
        {
            onClick.Invoke(go);
        }

        // Example: a tap at time 0 is handled, a second at 0.3 is ignored, a third at 0.6 is
        // handled.
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
            {
                m_btnClick = false;
            });
    }

    /// <summary>
    /// Changes tap handling on one button without changing its visibility; unlike ShowButton, it
    /// does not check that the button was found.
    /// </summary>
    public void SetButtonTouchEnable(string name, bool enable = true)
    {
        GameObject btnObj = GetButton(name);
        MyEventTriggerListener.Get(btnObj).enabled = enable;
    }

    /// <summary>
    /// Transform.Find matches direct children by name, or a path with '/'; returns null when
    /// nothing matches.
    /// </summary>
    public GameObject GetButton(string name)
    {
        Transform tf = transform.Find(name);
        if (tf != null)
        {
            return tf.gameObject;
        }

        return null;
    }

    /// <summary>
    /// A button with a UIEffect is activated and plays Show, or is deactivated only when Disappear
    /// ends. The Next button without a UIEffect slides between its recorded position and 2 units to
    /// its right. Any other button is just activated or deactivated.
    /// </summary>
    public void ShowButton(string name, bool show = true)
    {
        GameObject btnObj = GetButton(name);
        if (btnObj)
        {
            UIEffect effect = btnObj.GetComponent<UIEffect>();

            if (effect)
            {
                if (show)
                {
                    btnObj.SetActive(show);
                    effect.Show();
                }
                else
                {
                    // The button stays visible while its disappear animation plays.
                    effect.OnDisappearEnd += () =>
                    {
                        btnObj.SetActive(show);
                    };
                    effect.Disappear();
                }
            }
            else if (name == NextStr)
            {
                if (show)
                {
                    btnObj.SetActive(show);
                    // Killing running tweens first keeps a slide out from a tap or earlier hide
                    // from fighting the slide back in.
                    btnObj.transform.DOKill();
                    btnObj.transform.DOMove(m_btnNextPos, 1);
                }
                else
                {
                    btnObj.transform.DOMove(m_btnNextPos + new Vector3(2, 0, 0), 1).OnComplete(() =>
                        {
                            btnObj.SetActive(show);
                        });
                }
            }
            else
            {
                btnObj.SetActive(show);
            }

            // Tap handling follows visibility at once, so a button being hidden ignores taps
            // during its exit animation.
            MyEventTriggerListener.Get(btnObj).enabled = show;
        }
    }

    public void ShowUILayer(GameUIType type)
    {
        if (type == GameUIType.HomeUI)
        {
            ShowButton(HomeShopStr, true);
            ShowButton(HomeRateStr, true);
            ShowButton(HomePolicyStr, true);

            ShowButton(HomeStartStr, true);
            ShowButton(MoreGameStr, true);
        }
    }

    /// <summary>
    /// These Show and Hide wrappers are the Messenger handlers from OnEnable, each mapping one
    /// event to one button.
    /// </summary>
    public void ShowNextBtn()
    {
        ShowButton(NextStr, true);
    }

    public void HideNextBtn()
    {
        ShowButton(NextStr, false);
    }

    public void ShowResetBtn()
    {
        ShowButton(ResetStr, true);
    }

    public void HideResetBtn()
    {
        ShowButton(ResetStr, false);
    }

    public void ShowEatBtn()
    {
        ShowButton(EatStr, true);
    }

    public void HideEatBtn()
    {
        ShowButton(EatStr, false);
    }

    public void ShowEatAgainBtn()
    {
        ShowButton(EatAgainStr, true);
    }

    public void HideEatAgainBtn()
    {
        ShowButton(EatAgainStr, false);
    }

    public void ShowStartBtn()
    {
        ShowButton(StartStr, true);
    }

    public void HideStartBtn()
    {
        ShowButton(StartStr, false);
    }

    public void ShowHomeBtn()
    {
        ShowButton(HomeStr, true);
    }

    public void HideHomeBtn()
    {
        ShowButton(HomeStr, false);
    }

    public void ShowMenuBtn()
    {
        ShowButton(MenuStr, true);
    }

    public void HideMenuBtn()
    {
        ShowButton(MenuStr, false);
    }

    /// <summary>
    /// X and Y each run five 0.2 second steps, one second in all, side by side and out of phase:
    /// with base scale 1, X goes 0.7, 1.15, 0.7, 1.15, 1.0 while Y goes 1.15, 0.9, 1.15, 0.9, 1.0.
    /// </summary>
    public void JumpMenuBtn()
    {
		GameObject menuBtnObj = GetButton(MenuStr);
		if (menuBtnObj)
        {
            // A zero base would scale every step to zero.
            if (m_originalScale == Vector3.zero)
            {
                m_originalScale = Vector3.one;
            }
            Sequence mySeqX = DOTween.Sequence();
            mySeqX.Append(menuBtnObj.transform.DOScaleX(m_originalScale.x * 0.7f, 0.2f));
            mySeqX.Append(menuBtnObj.transform.DOScaleX(m_originalScale.x * 1.15f, 0.2f));
            mySeqX.Append(menuBtnObj.transform.DOScaleX(m_originalScale.x * 0.7f, 0.2f));
            mySeqX.Append(menuBtnObj.transform.DOScaleX(m_originalScale.x * 1.15f, 0.2f));
            mySeqX.Append(menuBtnObj.transform.DOScaleX(m_originalScale.x * 1.0f, 0.2f));
            Sequence mySeqY = DOTween.Sequence();
            mySeqY.Append(menuBtnObj.transform.DOScaleY(m_originalScale.y * 1.15f, 0.2f));
            mySeqY.Append(menuBtnObj.transform.DOScaleY(m_originalScale.y * 0.9f, 0.2f));
            mySeqY.Append(menuBtnObj.transform.DOScaleY(m_originalScale.y * 1.15f, 0.2f));
            mySeqY.Append(menuBtnObj.transform.DOScaleY(m_originalScale.y * 0.9f, 0.2f));
            mySeqY.Append(menuBtnObj.transform.DOScaleY(m_originalScale.y * 1.0f, 0.2f));
            mySeqY.Play();

            //particle effect
            GameObject particle = GameObject.Instantiate(Resources.Load("Prefab/Win") as GameObject);
            // A sibling of the Menu button at its world position, drawn at sorting order 1000 in
            // the UI layer, with autoRemove set.
            particle.transform.SetParent(menuBtnObj.transform.parent);
            particle.transform.position = menuBtnObj.transform.position;
            particle.GetComponent<Particle2DSystem>().autoRemove = true;
            particle.GetComponent<Particle2DSystem>().sortingLayerName = "UI";
            particle.GetComponent<Particle2DSystem>().sortingOrder = 1000;
            particle.GetComponent<Particle2DSystem>().Play();
        }
    }

    /// <summary>
    /// EnableBtn and DisableBtn gate only the Next button's tap action.
    /// </summary>
    public void EnableBtn()
    {
        m_btnNext = true;
    }

    public void DisableBtn()
    {
        m_btnNext = false;
    }
}
