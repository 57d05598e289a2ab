/*
 * Sets up the omelette module when the scene starts. It turns on the ad flag, enters the module,
 * builds the step list and stops all audio. It then starts a looping sway on the background light,
 * prepares the menu layer with the ingredient list, and shows the home and menu buttons. While
 * enabled, it opens the menu on a menu-button message and hides the screen-lock image on unlock
 * messages; OnDisable removes every listener that OnEnable adds.
 */
using DG.Tweening;
using Module1_OmeletteScene;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OmeletteController : ModuleBase
{
    /// <summary>
    /// These names go to InitSteps in this order, eleven entries in all.
    /// </summary>
    private string[] stepNames = new string[]
    {
        "Step0","Step1","Step2","Step3","Step4",
        "Step6","Step7","Step8","Step9","Step10",
        "Step11"
    };

    public GameObject bglight;

    public string OmeletteName;

    public static float animateInDuration = 1;
    public static float animateOutDuration = 1;

    /// <summary>
    /// These ingredient keys go to menuLayer.Init; Step1 later marks the eggx3 entry finished
    /// through MakeFinish.
    /// </summary>
    private List<string> ingredientsList = new List<string> {
        MenuLayer.eggx3, MenuLayer.salt5g, MenuLayer.blackpepper5g, MenuLayer.butter20g, MenuLayer.oliveoil30ml,
        MenuLayer.veggiesmeats50g
    };

    //---------------------------------------------------------------------------
    // Init
    //---------------------------------------------------------------------------
    protected override void Start()
    {
        GameData.instance.isShowAd = true;

        ModuleManager.Instance.EnterModule("food1.0_core_omelette", false);

        base.Start();

        InitSteps(stepNames);
        AudioManager.Instance.StopAll(false);

        if (bglight)
        {
            // Moves the light 1 unit left over 5 seconds, and Yoyo with -1 loops repeats forever,
            // so it swings between its start x and x - 1.
            bglight.transform.DOMoveX(bglight.transform.position.x - 1, 5).SetLoops(-1, LoopType.Yoyo);
        }


        if (menuLayer)
        {
            // The menu is switched on and then off, so it stays hidden until the menu button opens
            // it.
            menuLayer.gameObject.SetActive(true);
            menuLayer.gameObject.SetActive(false);

            menuLayer.Init(ingredientsList);
            menuLayer.GetComponent<UIEffect>().Restart();
        }

        showHomeButton();
        showMenuButton();

    }


    protected override void OnEnable()
    {
        base.OnEnable();

        // Every listener added here has a matching RemoveListener in OnDisable with the same
        // message name and handler.
        Messenger.AddListener("EVENT_CLICK_MENU_BTN", onMenuButtonClick);

        Messenger.AddListener<int>("event_unlock_decoration", UnlockDecoration);
        Messenger.AddListener<int>("event_unlock_food", UnlockFood);
        Messenger.AddListener<int>("event_unlock_all", UnlockAll);
        Messenger.AddListener<int>("event_unlock_omelette", UnlockScene);


    }

    protected override void OnDisable()
    {
        base.OnDisable();

        Messenger.RemoveListener("EVENT_CLICK_MENU_BTN", onMenuButtonClick);
        Messenger.RemoveListener<int>("event_unlock_decoration", UnlockDecoration);
        Messenger.RemoveListener<int>("event_unlock_food", UnlockFood);
        Messenger.RemoveListener<int>("event_unlock_all", UnlockAll);
        Messenger.RemoveListener<int>("event_unlock_omelette", UnlockScene);

    }

    private void Update()
    {

    }

    /// <summary>
    /// Runs on the menu-button message: it activates the menu layer and plays its show effect, and
    /// does nothing when menuLayer is not assigned.
    /// </summary>
    private void onMenuButtonClick()
    {
        if (menuLayer)
        {
            menuLayer.gameObject.SetActive(true);
            menuLayer.GetComponent<UIEffect>().Show();
        }
    }

    /// <summary>
    /// Ignores type and hides the screen-lock image, the same as UnlockAll and UnlockScene.
    /// </summary>
    private void UnlockFood(int type)
    {
        if (ScreenLock)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }
    }

    private void UnlockAll(int type)
    {
        if (ScreenLock)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }
    }

    /// <summary>
    /// Subscribed to the decoration unlock message but does nothing.
    /// </summary>
    private void UnlockDecoration(int type)
    {
    }

    private void UnlockScene(int type)
    {
        if (ScreenLock)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }
    }

}
