/*
 * Shared base for the shop popups, built on PurchaseController. Each OnClickShopBuy method first
 * checks UnlockManager's ownership flags and shows a native alert if the pack is already owned.
 * Otherwise it calls the inherited Buy method and passes isAutoClose through. Closing runs the
 * inherited close, then onClose, then the UIEffect disappearance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ShopPopUpController : PurchaseController
{
    bool m_clickEnable = true;

    /// <summary>
    /// Instantiates the ShopLayer prefab under the given parent, keeping the prefab's local layout.
    /// </summary>
    public static void ShowShop(Transform parent)
    {
        GameObject lay = Instantiate(Resources.Load("Prefab/ShopLayer") as GameObject);
        lay.transform.SetParent(parent, false);
    }

    protected override void Start()
    {
        base.Start();
        onOpen();
    }

    void OnDestroy()
    {
    }

    public void OnClickShopBuyDecoration(bool isAutoClose = true)
    {
        // Owning the full unlock counts as owning the decoration pack.
        if (UnlockManager.instance.isAllUnlocked || UnlockManager.instance.isDecorationUnlocked)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("You have already purchased this package!");
            return;
        }
        else
        {
            BuyDecoration(isAutoClose);
        }
    }

    public void OnClickShopBuyFood(bool isAutoClose = true)
    {
        if (UnlockManager.instance.isAllUnlocked || UnlockManager.instance.isFoodUnlocked)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("You have already purchased this package!");
            return;
        }
        else
        {
            BuyFoods(isAutoClose);
        }
    }

    public void OnClickShopBuyAds(bool isAutoClose = true)
    {
        if (UnlockManager.instance.isAllUnlocked || UnlockManager.instance.isAdsUnlocked)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("You have already purchased this package!");
            return;
        }
        else
        {
            BuyAds(isAutoClose);
        }
    }

    public void OnClickShopBuyAll(bool isAutoClose = true)
    {
        if (UnlockManager.instance.isAllUnlocked)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("You have already purchased this package!");

            return;
        }

        // Example: with ads, food and decorations all owned, the alert is shown and nothing is
        // bought. With only ads and food owned, BuyAll goes ahead.
        if (UnlockManager.instance.isAdsUnlocked && UnlockManager.instance.isFoodUnlocked && UnlockManager.instance.isDecorationUnlocked)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("You have already purchased the other four packages!");

            return;
        }

        BuyAll(isAutoClose);
    }

    /// <summary>
    /// Unlike the buy methods, restore runs without any ownership check.
    /// </summary>
    public void OnClickShopRestore()
    {
        Restore();

    }

    /// <summary>
    /// Runs the inherited close logic first, then hides the popup.
    /// </summary>
    protected override void OnClickClose()
    {
        base.OnClickClose();
        if (this.m_clickEnable)
        {
            doClose();
        }
    }

    void doClose()
    {
        this.onClose();
        Debug.Log("====on shop do Close  ");

        this.gameObject.GetComponent<UIEffect>().Disappear();
    }
}
