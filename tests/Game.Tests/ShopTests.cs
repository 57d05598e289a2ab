/*
 * Tests the shop popup opened from home. The constructor subscribes to the four unlock events and
 * records each one as "event argument" in m_unlocks. It then opens home and taps the shop button,
 * so every test starts with the shop showing. Purchases go through PluginManager's
 * pending-purchase hook, and an unapproved purchase is dropped when its block layer goes away
 * after about two seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    readonly List<string> m_unlocks = new List<string>();

    public ShopTests()
    {
        foreach (string e in new[] { "event_unlock_all", "event_unlock_food", "event_unlock_decoration", "event_unlock_ads" })
        {
            Messenger.AddListener<int>(e, type => m_unlocks.Add(e + " " + type));
        }
        UnityPlayer.StartScene(MySceneManager.HomeScene);
        UnityPlayer.Run(1f);
        Player.Tap("Canvas/GameUI/Btn_Shop");
        UnityPlayer.Run(0.5f);
    }

    static void TapShop(string button)
    {
        Player.Tap("Canvas/ShopLayer(Clone)/root/" + button);
    }

    /// <summary>
    /// Maps a shop button to its UnlockManager flag; any other name reads the ads flag.
    /// </summary>
    static bool Owned(string pack)
    {
        UnlockManager unlocks = UnlockManager.instance;
        switch (pack)
        {
            case "btnAll": return unlocks.isAllUnlocked;
            case "btnFood": return unlocks.isFoodUnlocked;
            case "btnDeco": return unlocks.isDecorationUnlocked;
            default: return unlocks.isAdsUnlocked;
        }
    }

    /// <summary>
    /// Each pack sends one event with its own argument (0, 2, 1 or 0), and only the all and no-ads
    /// packs set IsAdRemovedByIAP.
    /// </summary>
    [Theory]
    [InlineData("btnAll", "event_unlock_all 0", true)]
    [InlineData("btnFood", "event_unlock_food 2", false)]
    [InlineData("btnDeco", "event_unlock_decoration 1", false)]
    [InlineData("btnNoAds", "event_unlock_ads 0", true)]
    public void APackIsBlockedWhileBillingRunsAndUnlocksOnlyWhenPaid(string pack, string message, bool noAds)
    {
        TapShop(pack);
        Assert.NotNull(GameObject.Find("BlockLayer(Clone)"));
        UnityPlayer.Frame();
        // Ownership is still false one frame into billing, and stays false after the unapproved
        // purchase ends at 2.1 s.
        Assert.False(Owned(pack));
        UnityPlayer.Run(2.1f);
        Assert.Null(GameObject.Find("BlockLayer(Clone)"));

        TapShop(pack);
        PluginManager.Instance.ApprovePendingPurchase();
        UnityPlayer.Frame();
        Assert.True(Owned(pack));
        // Exactly one event fires for the approved purchase.
        Assert.Equal(new[] { message }, m_unlocks);
        Assert.Equal(noAds, PluginManager.Instance.IsAdRemovedByIAP);
        UnityPlayer.Run(2.1f);

        // A third tap on a bought pack logs an alert, shows no block layer and leaves the shop
        // open.
        TapShop(pack);
        Assert.Null(GameObject.Find("BlockLayer(Clone)"));
        Assert.True(Logged("Alert: You have already purchased this package!"));
        Assert.NotNull(GameObject.Find("Canvas/ShopLayer(Clone)"));
    }

    [Fact]
    public void RestoreGivesBackOnlyWhatBillingReports()
    {
        TapShop("btnRestore");
        UnityPlayer.Frame();
        Assert.True(Logged("Alert: No purchase record has been found."));

        TapShop("btnFood");
        PluginManager.Instance.ApprovePendingPurchase();
        UnityPlayer.Run(2.1f);
        // Clearing the local unlocks and then restoring brings back food alone, the only pack that
        // was bought.
        UnlockManager.instance.resetAllUnlocked();
        TapShop("btnRestore");
        UnityPlayer.Frame();
        Assert.True(UnlockManager.instance.isFoodUnlocked);
        Assert.False(UnlockManager.instance.isAllUnlocked);
        Assert.True(Logged("Alert: Your content has been restored!"));
    }

    [Fact]
    public void CloseClosesTheShop()
    {
        TapShop("btnClose");
        UnityPlayer.Run(0.5f);
        Assert.Null(GameObject.Find("Canvas/ShopLayer(Clone)"));
    }
}
