/*
 * Compact shop popup that offers the pack purchases, opens the full shop, or unlocks content after
 * a rewarded video. Start connects every button to a single handler that branches on the button's
 * BaseObject tag. It then hides either the food pack or the decoration pack, depending on m_isDec.
 * Purchases use the inherited ShopPopUpController methods with auto-close on. The video path ends
 * by raising unlockAction(true) and destroying the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;

public class MiniShopLayer : ShopPopUpController
{
    public GameObject m_fullPack;
    public GameObject m_decPack;
    public GameObject m_foodPack;
    public GameObject m_shopPack;
    public GameObject m_getFreePack;
    public GameObject m_close;
    public bool m_isDec;
    /// <summary>
    /// Raised with true when an unlock is granted. Subscribers decide what to unlock.
    /// </summary>
    public event Action<bool> unlockAction;

    public bool m_btnEnable = true;

    /// <summary>
    /// Static and shared by all instances; cleared on every click that passes the m_btnEnable
    /// check.
    /// </summary>
    public static bool isOpen = false;

    protected override void Start()
    {
        base.Start();
        MyEventTriggerListener.Get(m_fullPack).OnClick += OnClickCallback;
        MyEventTriggerListener.Get(m_decPack).OnClick += OnClickCallback;
        MyEventTriggerListener.Get(m_foodPack).OnClick += OnClickCallback;
        MyEventTriggerListener.Get(m_shopPack).OnClick += OnClickCallback;
        MyEventTriggerListener.Get(m_getFreePack).OnClick += OnClickCallback;
        MyEventTriggerListener.Get(m_close).OnClick += OnClickCallback;

        // Read only once, here, so IsDec must be set before Start runs, for example right after
        // instantiating the prefab.
        if (m_isDec)
        {
            m_foodPack.SetActive(false);
        }
        else
        {
            m_decPack.SetActive(false);
        }

    }

    void Update()
    {

    }

    public bool IsDec
    {
        set
        {
            m_isDec = value;
            Debug.Log("============m_isDec======" + m_isDec);
        }

        get
        {
            return m_isDec;
        }
    }

    void OnClickCallback(GameObject go, PointerEventData eventData)
    {
        Debug.Log("============OnClickCallback======");
        if (!m_btnEnable)
        {
            return;
        }

        // Tag map: 0 full pack, 1 food, 2 decoration, 3 open the full shop, 4 watch a video, 5
        // close.
        int tag = go.GetComponent<BaseObject>().tag;

        Debug.Log("============tag======" + tag);

        MiniShopLayer.isOpen = false;

        switch (tag)
        {
            case 5:// close

                // Turned off before closing so that clicks during the disappear animation are
                // ignored.
                m_btnEnable = false;
                OnClickClose();
                break;

            case 4:
                OnClikWatchVideo();
                break;

            case 3:
                // The full shop is added as a sibling under the same parent, and this popup stays
                // open beneath it.
                GameObject lay = Instantiate(Resources.Load("Prefab/ShopLayer") as GameObject);
                lay.transform.SetParent(this.transform.parent, false);
                break;

            case 0:
                OnClickShopBuyAll(true);
                break;

            case 1:
                OnClickShopBuyFood(true);
                break;

            case 2:
                OnClickShopBuyDecoration(true);
                break;

            default:
                break;
        }

    }

    private void OnClikWatchVideo()
    {

        // In the editor no ad is shown: the unlock is granted at once and the popup is destroyed.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_Unlock, 1f, 0.1f);
            if (this.unlockAction != null)
            {
                this.unlockAction(true);
            }
            Destroy(this.gameObject);
            return;
        }

        // Without a connection, shows the alert, calls the inherited onOpen and leaves the popup
        // in place.
        if (!PluginManager.netAvailable)
        {
            PluginManager.Instance.internalSDk.popAlertDialog(AppConfigs.Net_NotAvailable);
            this.onOpen();
            return;
        }

        // If the RewardAds prefab loads, OnReward is subscribed before the panel is parented under
        // "/Canvas". If it does not load, the click does nothing.
        RectTransform tipPrefab = Resources.Load<RectTransform>("Prefab/RewardAds");

        if (tipPrefab)
        {
            Transform b = Instantiate(tipPrefab);
            var aot = b.GetComponent<RewardAds>();//这就是面板的预设
            aot.OnReward += this.OnReward;//事件
            b.SetParent(GameObject.Find("/Canvas").transform, false);
        }

    }

    /// <summary>
    /// Restores background music volume to 1 and plays the unlock sound even when the video was
    /// skipped. Only an unskipped video raises unlockAction. The popup is destroyed in both cases.
    /// </summary>
    void OnReward(string itemName, int amount, bool isSkipped)
    {
        AudioManager.Instance.bgMusicVolume = 1f;
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_Unlock, 1f, 0.1f);
        if (!isSkipped && this.unlockAction != null)
        {  //根据isSkipped值是否播放完来执行解锁操作
            this.unlockAction(true);
        }

        Destroy(this.gameObject);
    }
}
