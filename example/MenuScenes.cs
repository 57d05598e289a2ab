/*
 * Builds the home and dish-selection scenes in code. Each builder creates a camera and a canvas,
 * attaches a scene controller, and fills its fields with sprites, UI images and loaded audio.
 * Dishes is also read by the module builders, where its length sets how many lock entries they
 * create.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Dish names in card order. BuildChoose makes one card per entry, and each entry's index picks
    /// that card's slot.
    /// </summary>
    public static readonly string[] Dishes = { "omelette", "cornmeal", "firedegg", "waffle", "croissant" };

    static void BuildHome()
    {
        NewCamera();
        Transform canvas = NewCanvas();
        HomeSceneController home = NewObject("HomeScene", null).AddComponent<HomeSceneController>();
        home.bgMusic = Resources.Load<AudioClip>("BG Music/Home");
        home.bglight = NewSprite("bglight", null, 0, 2, "home/light").gameObject;
        home.m_gameLayer = NewObject("GameLayer", null);
        home.m_gameUI = NewGameUI(canvas, GameUIManager.HomeStartStr, GameUIManager.HomeShopStr, GameUIManager.HomeRateStr,
            GameUIManager.HomePolicyStr, GameUIManager.MoreGameStr).gameObject;
        home.m_logo = NewImage("logo", canvas, 0, 150, 500, 250).gameObject;
        home.m_logo.AddComponent<UIEffect>();
        home.m_logo.AddComponent<ScaleEffect>().scaleType = ScaleEffect.ScaleType.Loop;
        // Two assets are listed for preloading: one from Resources as a sprite and one from
        // StreamingAssets as a texture. Only the second path keeps its file extension.
        home.preLoadTextures = new BasePageManager.Asset[]
        {
            new BasePageManager.Asset { path = "home/bg", folder = BasePageManager.AssetPath.Resources, type = BasePageManager.AssetType.Sprite },
            new BasePageManager.Asset { path = "home/title.png", folder = BasePageManager.AssetPath.StreamingAssets, type = BasePageManager.AssetType.Texture2D }
        };
    }

    static void BuildChoose()
    {
        NewCamera();
        Transform canvas = NewCanvas();
        NewObject("GameLayer", null);
        SelectController select = NewObject("ChooseScene", null).AddComponent<SelectController>();
        select.bgMusic = Resources.Load<AudioClip>("BG Music/Choose");
        select.bglight = NewSprite("bglight", null, 0, 2, "choose/light").gameObject;
        select.gameUI = NewGameUI(canvas, GameUIManager.HomeStr).gameObject;
        select.gameUI.GetComponent<GameUIManager>().m_btnHomeMap = false;

        Image scroll = NewImage("itemScroll", canvas, 0, -50, 1024, 400);
        ScrollRectExtends scrollRect = scroll.gameObject.AddComponent<ScrollRectExtends>();
        scrollRect.vertical = false;
        scrollRect.content = NewObject("Content", scroll.transform).AddComponent<RectTransform>();
        // The lock settings sit on the scroll object and reach the cards through m_utils. The loop
        // fills m_utils in Dishes order, so entry i is the card for Dishes[i].
        RewardManager locks = scroll.gameObject.AddComponent<RewardManager>();
        locks.m_utils = new System.Collections.Generic.List<GameObject>();
        locks.m_lockKey = "dish";
        locks.m_lockSufKey = "_";
        locks.m_unlockType = UnlockManager.UnLockType.UnLockFree;
        locks.m_lockContent = UnlockManager.UnlockContent.UnlockFood;
        for (int i = 0; i < Dishes.Length; i++)
        {
            // Cards are 200 apart, starting at -400, so the five dishes land at -400, -200, 0, 200
            // and 400 across the content.
            GameObject card = NewImage(Dishes[i], scrollRect.content, -400 + i * 200, 0, 180, 300).gameObject;
            card.AddComponent<ItemEffect>();
            // card is a new local on each pass of the loop, so every listener passes its own card
            // to EnterScene.
            card.AddComponent<Button>().onClick.AddListener(() => select.EnterScene(card));
            locks.m_utils.Add(card);
        }
        select.itemScroll = scroll.gameObject;
    }
}
