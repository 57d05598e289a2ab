/*
 * Starts in-app purchases and restores, and applies their results. In the Unity editor, each Buy
 * method skips the store, passes its product id to OnRestoreQuerySuccess and optionally calls
 * OnClickClose. On a device it stops with an alert when there is no network, and otherwise asks
 * PluginManager to buy. Results arrive through the PluginManager events subscribed while the view
 * is enabled. Every applied product goes through CheckIapId, which sets UnlockManager flags and
 * broadcasts the Messenger events that LockIcon listens to.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class PurchaseController : SoundView
{

    public enum StoreType
    {
        Store,
        MiniStore
    };

    /// <summary>
    /// MiniStore closes the view after a successful purchase; Store stays open.
    /// </summary>
    public StoreType storeType = StoreType.Store;

    public void BuyDecoration( bool isAutoClose = true)
    {


        // The editor path runs the same code as a real restore, so it also shows the restored
        // dialog.
        if (Application.platform == RuntimePlatform.WindowsEditor ||  Application.platform == RuntimePlatform.OSXEditor)
        {
            string[] iAPs = new string[]{ AppConfigs.Iapid_decoration };
            OnRestoreQuerySuccess(iAPs);
            if (isAutoClose)
            {
                OnClickClose();
            }

            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("Please connect to internet and try again!");
            return;
        }



        // This only starts the purchase; the unlock happens later in OnPurchaseSuccess.
        PluginManager.Instance.PurchaseById(AppConfigs.Iapid_decoration, SkuType.InApp);

    }
    public void BuyAds(bool isAutoClose = true)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor ||  Application.platform == RuntimePlatform.OSXEditor)
        {
            string[] iAPs = new string[]{ AppConfigs.Iapid_ads };
            OnRestoreQuerySuccess(iAPs);
            if (isAutoClose)
            {
                OnClickClose();
            }

            return;
        }


        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("Please connect to internet and try again!");
            return;
        }



        PluginManager.Instance.PurchaseById(AppConfigs.Iapid_ads, SkuType.InApp);

    }


    public void BuyFoods( bool isAutoClose = true)
    {

        if (Application.platform == RuntimePlatform.WindowsEditor ||  Application.platform == RuntimePlatform.OSXEditor)
        {
            string[] iAPs = new string[]{ AppConfigs.Iapid_food };
            OnRestoreQuerySuccess(iAPs);
            if (isAutoClose)
            {
                OnClickClose();
            }
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("Please connect to internet and try again!");
            return;
        }



        PluginManager.Instance.PurchaseById(AppConfigs.Iapid_food, SkuType.InApp);

    }

    public void BuyAll(bool isAutoClose = true)
    {


        if (Application.platform == RuntimePlatform.WindowsEditor ||  Application.platform == RuntimePlatform.OSXEditor)
        {
            string[] iAPs = new string[]{ AppConfigs.Iapid_unlockall };
            OnRestoreQuerySuccess(iAPs);
            if (isAutoClose)
            {
                OnClickClose();
            }
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("Please connect to internet and try again!");
            return;
        }
        PluginManager.Instance.PurchaseById(AppConfigs.Iapid_unlockall, SkuType.InApp);

    }



    /// <summary>
    /// Results come back through OnRestoreQuerySuccess.
    /// </summary>
    public void Restore()
    {
        PluginManager.Instance.RestoreAllPurchases();
    }


    /// <summary>
    /// Handlers are subscribed in OnEnable and the same ones removed in OnDisable, so a disabled or
    /// destroyed view does not handle purchase results.
    /// </summary>
    void OnEnable()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSuccess;
        PluginManager.Instance.OnRestoreQuerySuccessEvent += OnRestoreQuerySuccess;
        PluginManager.Instance.OnRestoreSuccessEvent += OnRestoreSuccess;
        PluginManager.Instance.OnStartIapEvent += OnProductRequestBegin;
        PluginManager.Instance.OnEndIapEvent += OnProductRequestEnd;
    }

    void OnDisable()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSuccess;
        PluginManager.Instance.OnRestoreQuerySuccessEvent -= OnRestoreQuerySuccess;
        PluginManager.Instance.OnRestoreSuccessEvent -= OnRestoreSuccess;
        PluginManager.Instance.OnStartIapEvent -= OnProductRequestBegin;
        PluginManager.Instance.OnEndIapEvent -= OnProductRequestEnd;
    }

    private void OnPurchaseSuccess(string iapId)
    {
        // The content is unlocked before the thank-you alert appears and before the mini store
        // closes.
        CheckIapId(iapId);
		PluginManager.Instance.internalSDk.popAlertDialog("Thank you for your purchase.");
        if (StoreType.MiniStore == storeType)
        {
            OnClickClose();
        }
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_Unlock, 1f, 0.2f);
    }

    private void OnPurchaseFailed(string iapId)
    {
        // With no network the failure is shown as a connection problem; otherwise it is shown as a
        // plain failure.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("Please connect to internet and try again!");

        }
        else
        {
            PluginManager.Instance.internalSDk.popAlertDialog("Purchase failed.");

        }
    }

    private void OnPurchaseCancelled(string iapId)
    {
        PluginManager.Instance.internalSDk.popAlertDialog("Your purchase was canceled. No purchase was made and your account was not charged.");
    }

    private void OnRestoreFailed(string iapId)
    {
		PluginManager.Instance.internalSDk.popAlertDialog("We have detected a problem restoring your purchases. No purchases were restored. Please check your device settings and storage and try again later..");
    }



    private void OnRestoreQuerySuccess(string[] iapIds)
    {
        Debug.LogError("======OnRestoreQuerySuccess==="+iapIds);
        // A null or empty list shows the no-record message. Otherwise each id is applied and a
        // single restored message follows. Example: two ids unlock both products and show one
        // alert.
        if (iapIds != null && iapIds.Length > 0)
        {

            for (int i = 0; i < iapIds.Length; i++)
            {
                string iapId = iapIds[i];
                CheckIapId(iapId);
            }
            PluginManager.Instance.internalSDk.popAlertDialog("Your content has been restored!");
        }
        else
        {
            PluginManager.Instance.internalSDk.popAlertDialog("No purchase record has been found.");
        }

    }

    private void OnRestoreSuccess(string iapId)
    {

    }

    private void OnRestoreCancelled(string iapId)
    {
        PluginManager.Instance.internalSDk.popAlertDialog("Sorry, restore transaction failed !");
    }

    private void OnNoRestore()
    {
        PluginManager.Instance.internalSDk.popAlertDialog("Sorry! It looks like you haven't purchased anything yet.");
    }

    void OnProductRequestBegin()
    {
        // BlockLayer is shown while a store request runs and removed with argument 2 when the
        // request ends.
        BlockLayer.Show();
    }

    void OnProductRequestEnd()
    {
        BlockLayer.Remove(2);
    }

    private void OnProductsNotReady()
    {
        PluginManager.Instance.internalSDk.popAlertDialog("Purchase not ready.");
    }

    private void CheckIapId(string iapId)
    {
        Debug.Log("======CheckIapId==="+iapId);
          // Unknown ids change nothing. The numbers sent are the ones LockIcon compares with
          // unlockContent: 1 for decoration and 2 for food. The unlock-all event ignores its
          // number.
          if (iapId == AppConfigs.Iapid_decoration)
            {
                UnlockManager.instance.setDecorationUnlocked(true);
                Messenger.DispatchEvent("event_unlock_decoration", 1);
            }
            else if (iapId == AppConfigs.Iapid_food)
            {
                UnlockManager.instance.setFoodUnlocked(true);
                Messenger.DispatchEvent("event_unlock_food", 2);
            }
            else if (iapId == AppConfigs.Iapid_unlockall)
            {
                // Both the unlock-all product and the ads product set IsAdRemovedByIAP.
                PluginManager.Instance.IsAdRemovedByIAP = true;
                UnlockManager.instance.setAllUnlocked(true);
                Messenger.DispatchEvent("event_unlock_all", 0);
            }  
            else if (iapId == AppConfigs.Iapid_ads)
            {
                PluginManager.Instance.IsAdRemovedByIAP = true;
                UnlockManager.instance.setAdsUnlocked(true);
                Messenger.DispatchEvent("event_unlock_ads", 0);

            }
    }

    /// <summary>
    /// Called by the Buy methods in the editor and by OnPurchaseSuccess for the mini store;
    /// subclasses override it to close the view.
    /// </summary>
    protected virtual void OnClickClose()
    {
    }

}
