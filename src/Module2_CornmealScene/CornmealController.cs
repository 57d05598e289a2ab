/*
 * Sets up the cornmeal scene module. Start marks ads as allowed, enters the module, registers the
 * step names, starts the background light drift, prepares the menu layer with four ingredients and
 * shows the home, menu and mini-store UI. While the module is enabled, it listens on Messenger for
 * menu clicks and unlock events. Food, all-content and scene-2 unlocks hide the ScreenLock image,
 * and decoration unlock does nothing. Every listener added in OnEnable is removed in OnDisable
 * with the same handler, so each enable/disable pair leaves no handler registered.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class CornmealController : ModuleBase
{

    public static float animateInDuration = 1f;
    public static float animateOutDuration = 1f;
    string[] stepNames = new string[] { "Step0", "Step1", "Step2", "Step3", "Step4", "Step6", "Step7", "Step8", "Step9" };
    public GameObject bglight;

    public string CornmealName;

    private List<string> ingredientsList;

    /// <summary>
    /// The ingredient list is built here so it already exists when Start passes it to
    /// menuLayer.Init.
    /// </summary>
    public CornmealController()
    {
        ingredientsList = new List<string>
        {
            MenuLayer.water500ml,
            MenuLayer.cornmeal500g,
            MenuLayer.sugar10g,
            MenuLayer.milk400ml
        };
    }

    protected override void Start()
    {
                    // SelectController reads this flag when the selection screen starts, to decide
                    // whether that module may show ads.
                    GameData.instance.isShowAd = true;
            ModuleManager.Instance.EnterModule("food1.0_core_cornflake",false);    
            base.Start(); 
            InitSteps(stepNames);
        AudioManager.Instance.StopAll(false);

        if (bglight)
        {
            bglight.transform.DOMoveX(bglight.transform.position.x - 1f, 5f).SetLoops(-1, LoopType.Yoyo);
        }

        if(menuLayer!=null)
        {
            // Activating the menu object once lets its components run Unity's first-activation
            // callbacks before Init. It is then hidden until onMenuButtonClick shows it.
            menuLayer.gameObject.SetActive(true);    
            menuLayer.gameObject.SetActive(false);
            menuLayer.Init(ingredientsList);    
            menuLayer.GetComponent<UIEffect>().Restart();

        }


        showHomeButton();
        showMenuButton();
        ShowMiniStore();
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        Messenger.AddListener("EVENT_CLICK_MENU_BTN", onMenuButtonClick);
        Messenger.AddListener<int>(UnlockManager.EVENT_UNLOCK_DECORATION, UnlockDecoration);
        Messenger.AddListener<int>(UnlockManager.EVENT_UNLOCK_FOOD, UnlockFood);
        Messenger.AddListener<int>(UnlockManager.EVENT_UNLOCK_ALL, UnlockAll);
		// Of the five scene-unlock events, this controller handles only EVENT_UNLOCK_2_SCENE.
		Messenger.AddListener<int>(UnlockManager.EVENT_UNLOCK_2_SCENE, UnlockScene);


    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Messenger.RemoveListener("EVENT_CLICK_MENU_BTN", onMenuButtonClick);
        Messenger.RemoveListener<int>(UnlockManager.EVENT_UNLOCK_DECORATION, UnlockDecoration);
        Messenger.RemoveListener<int>(UnlockManager.EVENT_UNLOCK_FOOD, UnlockFood);
        Messenger.RemoveListener<int>(UnlockManager.EVENT_UNLOCK_ALL, UnlockAll);
		  Messenger.RemoveListener<int>(UnlockManager.EVENT_UNLOCK_2_SCENE, UnlockScene);
    }

    void Update()
    {

    }

    void onMenuButtonClick()
    {
        // Activates the menu before calling Show, so the UIEffect runs on an active object.
        if (menuLayer != null) { menuLayer.gameObject.SetActive(true); menuLayer.GetComponent<UIEffect>().Show(); }
    }

    /// <summary>
    /// The int argument is required by the Messenger event signature but is not used, so any value
    /// hides the lock image.
    /// </summary>
    void UnlockFood(int type)
    {
        if (ScreenLock != null)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }
    }

    void UnlockAll(int type)
    {
        if (ScreenLock != null)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }
    }

    void UnlockDecoration(int type)
    {
      
    }

	void UnlockScene(int type)
	{
		if (ScreenLock != null)
		{
			ScreenLock.GetComponent<Image>().enabled = false;
		}
	}
}
