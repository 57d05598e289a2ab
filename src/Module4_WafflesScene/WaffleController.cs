/*
 * Runs the waffle cooking scene. The constructor fills the ingredient list. Start registers the
 * module, builds the steps and starts a looping light tween. It then hands the ingredients to the
 * menu layer and shows the home, menu and store buttons. OnEnable and OnDisable subscribe and
 * unsubscribe Messenger handlers: the menu button opens the menu, and most unlock events hide the
 * screen lock image. The file ends with two plain data structs.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class WaffleController : ModuleBase
{
    /// <summary>
    /// These names go to InitSteps in this exact order, so reordering or removing an entry changes
    /// the step sequence.
    /// </summary>
    string[] stepNames = new string[] {
        "Step0",
        "Step1",
        "Step2",
        "Step3",
        "Step4",
        "Step6",
        "Step7",
        "Step8",
        "Step9",
        "Step10",
        "Step11"

    };

    public static float animateInDuration = 1f;
    public static float animateOutDuration = 1f;
    public GameObject bglight;

    public string FriedEggName;

    /// <summary>
    /// Built once in the constructor and passed to menuLayer.Init in Start.
    /// </summary>
    List<string> ingredientsList;


    public WaffleController()
    {
        List<string> ing = new List<string>();
        ing.Add(MenuLayer.eggx2);
        ing.Add(MenuLayer.sugar10g);
        ing.Add(MenuLayer.flour300g);
        ing.Add(MenuLayer.water300ml);
        ing.Add(MenuLayer.butter40g);
        ing.Add(MenuLayer.salt10g);
        ing.Add(MenuLayer.fruits50g);
        ing.Add(MenuLayer.syrup10g);
        ing.Add(MenuLayer.sprincles20g);
        ing.Add(MenuLayer.candies50g);
        ingredientsList = ing;
    }

    protected override void Start()
    {
        GameData.instance.isShowAd = true;

        ModuleManager.Instance.EnterModule("food1.0_core_waffles");

        base.Start();



        InitSteps(stepNames);

        AudioManager.Instance.StopAll();
        if (bglight)
        {
            // Moves the light 1 unit left over 5 seconds, then back, forever. For example,
            // starting at x = 3 it swings between 3 and 2.
            bglight.transform.DOMoveX(bglight.transform.position.x - 1f, 5f).SetLoops(-1, LoopType.Yoyo);
        }

        if (menuLayer)
        {
            // Activating the layer once lets Unity run its Awake and OnEnable before it is hidden
            // again and initialized.
            menuLayer.gameObject.SetActive(true);
            menuLayer.gameObject.SetActive(false);
            menuLayer.Init(ingredientsList);
            menuLayer.GetComponent<UIEffect>().Restart();
        }

        this.showHomeButton();
        this.showMenuButton();
        ShowMiniStore();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Each handler added here must be removed with the same delegate in OnDisable, or
        // re-enabling would register it twice.
        Messenger.AddListener("EVENT_CLICK_MENU_BTN", onMenuButtonClick);
        Messenger.AddListener<int>("event_unlock_decoration", UnlockDecoration);
        Messenger.AddListener<int>("event_unlock_food", UnlockFood);
        Messenger.AddListener<int>("event_unlock_all", UnlockAll);
        Messenger.AddListener<int>("event_unlock_waffle", UnlockScene);

    }
    protected override void OnDisable()
    {
        base.OnDisable();
        Messenger.RemoveListener("EVENT_CLICK_MENU_BTN", onMenuButtonClick);
        Messenger.RemoveListener<int>("event_unlock_decoration", UnlockDecoration);
        Messenger.RemoveListener<int>("event_unlock_food", UnlockFood);
        Messenger.RemoveListener<int>("event_unlock_all", UnlockAll);
        Messenger.RemoveListener<int>("event_unlock_waffle", UnlockScene);
    }

    void Update()
    {
    }
    private void onMenuButtonClick()
    {
        // The null check skips the menu when no menuLayer is assigned.
        if (menuLayer)
        {
            menuLayer.gameObject.SetActive(true);
            menuLayer.GetComponent<UIEffect>().Show();
        }

    }
    /// <summary>
    /// The type argument is not read; any food unlock only turns off the lock overlay's image.
    /// </summary>
    void UnlockFood(int type)
    {
        if (ScreenLock)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }
    }
    void UnlockAll(int type)
    {
        if (ScreenLock)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }

    }
    void UnlockDecoration(int type)
    {
        
    }
    void UnlockScene(int type)
    {
        if (ScreenLock)
        {
            ScreenLock.GetComponent<Image>().enabled = false;
        }
    }
}

/// <summary>
/// A value type, so assigning or passing it copies every field.
/// </summary>
public struct SupriseEffectInfo
{
    public string effectPath;    //贴纸地址
    public string oriEffectPath;    //贴纸的原始地址
    public string customHeadPath;

    public Vector3 scale;           //贴纸自身缩放大小

    public Vector3 pos;
    public Vector3 rotate;
    public int index;            //贴纸数组中的索引
}
public struct NewFacePath
{
    public string faceIcon;
    public string ear;
    public string eye;
    public string nose;
    public string face;
    public int typeIndex;
}
