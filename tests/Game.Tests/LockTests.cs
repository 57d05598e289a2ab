/*
 * Checks dish and tool locks. The tests cover the choose scene's cards, the mini shop that a
 * locked card opens, purchases through the pending-purchase hook, video rewards and the 24-hour
 * timed unlock. OpenModule registers a small 'Module' scene built in code, with a camera, a
 * canvas, a RewardManager that owns one locked object, and a ModuleBase whose button calls
 * CheckLocked on it. It returns that object after the scene has run one frame. A lock shows as a
 * rewardIcon child and its LockIcon.isLocked flag, and unlock times are stored in PlayerPrefs in
 * whole minutes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LockTests : GameTest
{
    /// <summary>
    /// Whole minutes since DateTime's zero point: Ticks count 100 ns, so ticks × 1e-7 gives seconds
    /// and /60 gives minutes. The tests write and compare unlock times in this unit.
    /// </summary>
    static int NowMinutes
    {
        get { return (int)(DateTime.Now.Ticks * 0.0000001 / 60); }
    }

    static GameObject Card(string name)
    {
        return GameObject.Find("Canvas/itemScroll/Content/" + name);
    }

    static LockIcon Lock(GameObject item)
    {
        return item.transform.Find("rewardIcon").GetComponent<LockIcon>();
    }

    static void TapMiniShop(string button)
    {
        Player.Tap("Canvas/MiniShopLayer(Clone)/root/" + button);
    }

    static void OpenChoose()
    {
        UnityPlayer.StartScene(MySceneManager.ChooseScene);
        UnityPlayer.Run(1.5f);
    }

    static GameObject OpenModule(UnlockManager.UnLockType type, bool screen)
    {
        GameObject item = null;
        // The closure assigns item when the scene is built, so item is only set once StartScene
        // has run.
        UnityPlayer.RegisterScene("Module", () =>
        {
            Scenes.NewCamera();
            Transform canvas = Scenes.NewCanvas();
            Scenes.NewObject("GameLayer", null);
            RewardManager locks = canvas.gameObject.AddComponent<RewardManager>();
            ModuleBase module = Scenes.NewObject("Module", null).AddComponent<ModuleBase>();
            module.referenceCanvas = canvas.gameObject;
            // A screen lock is a full 1024×768 image with picID 2; a tool lock is a 120×120 image
            // with picID 1.
            item = Scenes.NewImage(screen ? "ScreenLock" : "tool", canvas, 0, 0, screen ? 1024 : 120, screen ? 768 : 120).gameObject;
            item.AddComponent<Button>().onClick.AddListener(() => module.CheckLocked(item));
            module.ScreenLock = screen ? item : null;
            // The single locked object sits at index 0, and the test later reads its unlock time
            // under cornmeal_0.
            locks.m_utils = new List<GameObject> { item };
            locks.m_lockKey = "cornmeal";
            locks.m_lockSufKey = "_";
            locks.m_beginIndex = 0;
            locks.m_unlockType = type;
            locks.m_lockContent = UnlockManager.UnlockContent.UnlockFood;
            locks.foodID = 2;
            locks.picID = screen ? 2 : 1;
        });
        UnityPlayer.StartScene("Module");
        // One frame lets the components start before the test taps anything.
        UnityPlayer.Frame();
        return item;
    }

    [Fact]
    public void EverySecondDishIsLockedAndALockedCardOpensOneMiniShop()
    {
        OpenChoose();
        foreach (string dish in Scenes.Dishes)
        {
            // Only cornmeal and waffle carry a lock icon.
            Assert.Equal(dish == "cornmeal" || dish == "waffle", Card(dish).transform.Find("rewardIcon") != null);
        }
        // Two taps near the card's left edge must open exactly one mini shop and leave the scene
        // unchanged.
        Vector3 edge = Card("cornmeal").transform.position + new Vector3(-0.8f, 0, 0);
        Player.Tap(edge);
        Player.Tap(edge);
        UnityPlayer.Run(2.5f);
        Assert.Equal(MySceneManager.ChooseScene, ActiveScene);
        Assert.Single(GameObject.Find("Canvas").GetComponentsInChildren<MiniShopLayer>());
        // The decoration pack button is hidden in the mini shop opened from a dish card.
        Assert.False(GameObject.Find("Canvas/MiniShopLayer(Clone)").transform.Find("root/btnDeco").gameObject.activeSelf);

        TapMiniShop("btnShop");
        UnityPlayer.Run(0.5f);
        Player.Tap("Canvas/ShopLayer(Clone)/root/btnClose");
        UnityPlayer.Run(0.5f);
        Assert.Null(GameObject.Find("Canvas/ShopLayer(Clone)"));
        TapMiniShop("btnClose");
        UnityPlayer.Run(0.5f);
        Assert.Null(GameObject.Find("Canvas/MiniShopLayer(Clone)"));
    }

    [Fact]
    public void APaidFoodPackFromTheMiniShopLiftsEveryDishLock()
    {
        UnityPlayer.RegisterScene(MySceneManager.CornmealScene, () => new GameObject("cornmeal root"));
        OpenChoose();
        Player.Tap(Card("cornmeal"));
        UnityPlayer.Run(0.5f);
        // This first purchase isn't approved, so the block layer goes away after about two seconds
        // and the lock stays.
        TapMiniShop("btnFood");
        Assert.NotNull(GameObject.Find("BlockLayer(Clone)"));
        UnityPlayer.Run(2.1f);
        Assert.Null(GameObject.Find("BlockLayer(Clone)"));
        Assert.True(Lock(Card("cornmeal")).isLocked);

        TapMiniShop("btnFood");
        // An approved food pack lifts both dish locks, removes the lock image and closes the mini
        // shop; the card then opens its dish.
        PluginManager.Instance.ApprovePendingPurchase();
        UnityPlayer.Run(2.1f);
        Assert.True(UnlockManager.instance.isFoodUnlocked);
        Assert.False(Lock(Card("cornmeal")).isLocked || Lock(Card("waffle")).isLocked);
        Assert.Null(Card("waffle").transform.Find("rewardIcon/lockImg"));
        Assert.Null(GameObject.Find("Canvas/MiniShopLayer(Clone)"));

        Player.Tap(Card("cornmeal"));
        UnityPlayer.Run(2.1f);
        Assert.Equal(MySceneManager.CornmealScene, ActiveScene);
    }

    [Fact]
    public void AWatchedVideoUnlocksTheScreenForADayAndASkippedOneDoesNot()
    {
        int unlocked = 0;
        // Records the food id sent with the scene-unlock event; the module was built with foodID
        // 2.
        Messenger.AddListener<int>(UnlockManager.EVENT_UNLOCK_2_SCENE, food => unlocked = food);
        GameObject screen = OpenModule(UnlockManager.UnLockType.UnLockFree, true);
        Assert.True(screen.GetComponent<Image>().enabled);

        Player.Tap(screen);
        UnityPlayer.Run(0.5f);
        TapMiniShop("btnVideo");
        Assert.NotNull(GameObject.Find("Canvas/RewardAds(Clone)"));
        // Without ApproveVideo the ad ends unwatched: the shop closes, the lock stays and the -1
        // default shows no unlock time was written.
        UnityPlayer.Run(1.1f);
        Assert.Null(GameObject.Find("Canvas/MiniShopLayer(Clone)"));
        Assert.True(Lock(screen).isLocked);
        Assert.Equal(-1, PlayerPrefs.GetInt("cornmeal_0", -1));

        Player.Tap(screen);
        UnityPlayer.Run(0.5f);
        TapMiniShop("btnVideo");
        GameObject.Find("Canvas/RewardAds(Clone)").GetComponent<RewardAds>().ApproveVideo();
        UnityPlayer.Run(1.1f);
        Assert.NotNull(GameObject.Find("GameLayer/Good(Clone)"));
        Assert.False(Lock(screen).isLocked);
        Assert.Null(screen.transform.Find("rewardIcon/lockImg"));
        // The stored unlock time is within one minute of now.
        Assert.InRange(NowMinutes - PlayerPrefs.GetInt("cornmeal_0"), 0, 1);
        Assert.Equal(2, unlocked);
    }

    [Fact]
    public void AVideoThatIsNotWatchedLeavesTheLock()
    {
        GameObject tool = OpenModule(UnlockManager.UnLockType.UnLockVideo, false);
        Player.Tap(tool);
        Assert.NotNull(GameObject.Find("Canvas/RewardAds(Clone)"));
        UnityPlayer.Run(1.1f);
        Assert.True(Lock(tool).isLocked);
        Assert.NotNull(tool.transform.Find("rewardIcon/lockImg"));
        Assert.Null(GameObject.Find("Canvas/MiniShopLayer(Clone)"));
    }

    [Theory]
    [InlineData(23, false)]
    [InlineData(25, true)]
    public void AnUnlockLastsTwentyFourHours(int hoursAgo, bool locked)
    {
        // Backdates dish_1's unlock by hoursAgo hours in minutes. At 23 hours (now − 1380) the
        // cornmeal card is open; at 25 hours (now − 1500) it is locked again. Waffle stays locked
        // in both cases.
        PlayerPrefs.SetInt("dish_1", NowMinutes - hoursAgo * 60);
        OpenChoose();
        Assert.Equal(locked, Card("cornmeal").transform.Find("rewardIcon") != null);
        Assert.NotNull(Card("waffle").transform.Find("rewardIcon"));
    }

    [Theory]
    [InlineData("food", false)]
    [InlineData("all", false)]
    [InlineData("decoration", true)]
    public void ABoughtPackLiftsTheLocksOfItsContent(string pack, bool locked)
    {
        // Food and all packs lift both dish locks, and the decoration pack leaves them.
        if (pack == "food")
        {
            UnlockManager.instance.setFoodUnlocked(true);
        }
        else if (pack == "all")
        {
            UnlockManager.instance.setAllUnlocked(true);
        }
        else
        {
            UnlockManager.instance.setDecorationUnlocked(true);
        }
        OpenChoose();
        Assert.Equal(locked, Card("cornmeal").transform.Find("rewardIcon") != null);
        Assert.Equal(locked, Card("waffle").transform.Find("rewardIcon") != null);
    }
}
