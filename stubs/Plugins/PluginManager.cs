// Stand-in for the platform SDK (PluginManager): network check, billing, ads, alerts and rate-us. The network
// check calls back at once; a purchase starts, then ends unpaid on a later frame unless a test's own call
// approves it; a restore reports only purchases approved that way; a rewarded ad is asked for, then ends unwatched
// on a later frame unless a test's own call approves it; other ads are never shown; alerts and rate-us only log.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum SkuType
{
    InApp
}

public enum AdType
{
    InterAd
}

public class InternalSdk
{
    public void popAlertDialog(string message)
    {
        Debug.Log("Alert: " + message);
    }

    public void rateUs()
    {
        Debug.Log("Rate us");
    }
}

public class PluginManager : MonoBehaviour
{
    static PluginManager m_instance;

    public static bool netAvailable = true;

    public readonly InternalSdk internalSDk = new InternalSdk();

    public event Action<AdType> OnAdsShowHandler;
    public event Action<AdType> OnAdsRemoveHandler;
    public event Action<string> OnPurchaseSuccessEvent;
    public event Action<string[]> OnRestoreQuerySuccessEvent;
    public event Action<string> OnRestoreSuccessEvent;
    public event Action OnStartIapEvent;
    public event Action OnEndIapEvent;

    readonly List<string> m_owned = new List<string>();
    string m_pending;
    bool m_approved;
    Action<bool> m_pendingAd;
    bool m_adApproved;

    public bool IsAdRemovedByIAP { get; set; }

    public static PluginManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("[PluginManager]");
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<PluginManager>();
            }
            return m_instance;
        }
    }

    public void AddNetworkCheckCallBack(Action<bool> callback)
    {
        callback(netAvailable);
    }

    public void PurchaseById(string iapId, SkuType type)
    {
        m_pending = iapId;
        m_approved = false;
        if (OnStartIapEvent != null)
        {
            OnStartIapEvent();
        }
        StartCoroutine(FinishPurchase());
    }

    public bool ApprovePendingPurchase()
    {
        m_approved = m_pending != null;
        return m_approved;
    }

    IEnumerator FinishPurchase()
    {
        yield return null;
        string id = m_pending;
        bool paid = m_approved;
        m_pending = null;
        m_approved = false;
        if (paid)
        {
            m_owned.Add(id);
            if (OnPurchaseSuccessEvent != null)
            {
                OnPurchaseSuccessEvent(id);
            }
        }
        else
        {
            Debug.Log("Purchase of " + id + " ended unpaid");
        }
        if (OnEndIapEvent != null)
        {
            OnEndIapEvent();
        }
    }

    public void RestoreAllPurchases()
    {
        StartCoroutine(FinishRestore());
    }

    IEnumerator FinishRestore()
    {
        yield return null;
        if (OnRestoreQuerySuccessEvent != null)
        {
            OnRestoreQuerySuccessEvent(m_owned.ToArray());
        }
    }

    public void ShowInterstitialRewardAd(Action<bool> done)
    {
        m_pendingAd = done;
        m_adApproved = false;
        StartCoroutine(FinishRewardAd());
    }

    public bool ApprovePendingRewardAd()
    {
        m_adApproved = m_pendingAd != null;
        return m_adApproved;
    }

    IEnumerator FinishRewardAd()
    {
        yield return null;
        Action<bool> done = m_pendingAd;
        bool watched = m_adApproved;
        m_pendingAd = null;
        m_adApproved = false;
        if (!watched)
        {
            Debug.Log("Interstitial reward ad not shown");
        }
        done(watched);
    }
}
