/*
 * Marks a game object as locked content and handles unlocking it. SetLocked builds a lock image
 * child. Requeset picks an unlock route from unlockType: a reward video popup, an interstitial
 * reward ad, or a mini shop for the free type. Every successful route ends in SetUnlocked, and so
 * do the Messenger unlock events the icon listens to while enabled. SetUnlocked saves the state
 * through UnlockManager, removes the lock image, clears isLocked and raises UnlockedAction.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
public class LockIcon : MonoBehaviour
{

    /// <summary>
    /// Raised at the end of every SetUnlocked call with this icon, including calls that find no
    /// lock image left to remove.
    /// </summary>
    public event Action<LockIcon> UnlockedAction;

    [Header("Unlock Settting")]
    public string id;
    public Sprite lockSprite;
    public UnlockManager.UnLockType unlockType;
    public UnlockManager.UnLockTime unlockTime;
    public UnlockManager.UnlockContent unlockContent;
    public int unlockCoins = 200;

    /// <summary>
    /// Local position given to the lock image that SetLocked creates; lockImgScale below is its
    /// uniform scale.
    /// </summary>
    public Vector2 lockImgPos;
    public float lockImgScale = 1.0f;

    /// <summary>
    /// Values 1 to 5 make SetUnlocked dispatch the matching food unlock event; 0 or any other value
    /// dispatches none.
    /// </summary>
    public int foodID;
    protected GameObject m_lockImg;
    public GameObject lockImg
    {
        get { return m_lockImg; }

        set { m_lockImg = value; }
    }


    //================ param =========================
    public bool isLocked = false;

    /// <summary>
    /// Listeners exist only while the icon is enabled, so a disabled icon is not unlocked by these
    /// broadcasts. OnDisable removes the same three handlers so that a destroyed icon is never
    /// called.
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener<int>("event_unlock_decoration", UnlockDecoration);
        Messenger.AddListener<int>("event_unlock_food", UnlockFood);
        Messenger.AddListener<int>("event_unlock_all", UnlockAll);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<int>("event_unlock_decoration", UnlockDecoration);
        Messenger.RemoveListener<int>("event_unlock_food", UnlockFood);
        Messenger.RemoveListener<int>("event_unlock_all", UnlockAll);
    }

    // Use this for initialization
    void Start()
    {
        
        // Builds the lock image only when isLocked was already true before Start; RewardManager
        // calls SetLocked directly instead.
        if (isLocked)
        {
            SetLocked();
        }
    }

    /// <summary>
    /// Returns true only for the ads, IAP and free routes. The coin and video branches return
    /// false, and so does an icon that is already unlocked. With showShop false, the free route
    /// reports true without opening the mini shop.
    /// </summary>
    public bool Requeset(bool showShop = true)
    {
        if (isLocked)
        {
            Debug.Log("==============reward lock click======");
            Debug.Log("========================"+unlockType);
            if (unlockType == UnlockManager.UnLockType.UnLockCoin)
            {
                clickUnlockByCoin();
            }
            else if (unlockType == UnlockManager.UnLockType.UnLockVideo)
            {
                unlockByVideo();
            }
            else if (unlockType == UnlockManager.UnLockType.UnLockAds)
            {
                unlockByAds();
                return true;
            }
            else if (unlockType == UnlockManager.UnLockType.UnLockIap)
            {
                unlockByIap();
                return true;
            }
            else if (unlockType == UnlockManager.UnLockType.UnLockFree)
            {
                if (showShop)
                {
                    this.MiniShopPop();
                }

                return true;
            }
        }

        return false;
    }

    private void MiniShopPop()
    {
        Debug.Log("==============reward lock click======");

        // The static flag stops a second mini shop from being stacked over one that is already
        // open.
        if (MiniShopLayer.isOpen)
        {
            return;
        }
        MiniShopLayer.isOpen = true;
        RectTransform itemPrefab = Resources.Load<RectTransform>("Prefab/MiniShopLayer");
        if (itemPrefab)
        {
            Transform item = (RectTransform)GameObject.Instantiate (itemPrefab);
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the canvas.
            item.SetParent(GameObject.Find("/Canvas").transform, false);

            MiniShopLayer miniLayer = item.GetComponent<MiniShopLayer>();

			miniLayer.unlockAction += unlockCallBack;
            // Tells the shop whether the locked content is decoration, based on unlockContent.
            miniLayer.IsDec = unlockContent == UnlockManager.UnlockContent.UnlockDecoration ? true : false ;
        }
    }

    private void unlockCallBack(bool success)
    {
        // Spawns the effect under /GameLayer at this icon's world position and plays the bling
        // sound, then unlocks.
        GameObject effct = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Good")) as GameObject;
        effct.transform.SetParent(GameObject.Find("/GameLayer").transform, false);
        effct.transform.position = transform.position;
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_bling, 1f, 0f);
        SetUnlocked(); 
    }

    private void clickUnlockByCoin()
    {
    }

    private void unlockByCoin()
    {
    }

    private void showCoinsNotEnough(int coins)
    {
    }

    private void unlockByVideo()
    {
        Debug.Log("unlock by video---------->");
        // Without a network no reward popup is created, and the icon stays locked.
        if (PluginManager.netAvailable == false)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.");


            return;
        }
        RectTransform itemPrefab = Resources.Load<RectTransform>("RewardAds");
        if (itemPrefab)
        {
            Transform item = (RectTransform)GameObject.Instantiate(itemPrefab);
            RewardAds rewardAds = item.GetComponent<RewardAds>();
            // The popup reports its result through OnReward, which is handled by
            // OnAdsRewardHandler.
            rewardAds.OnReward += OnAdsRewardHandler;

            item.SetParent(GameObject.Find("/Canvas").transform, false);
        }
    }

    private void unlockByAds()
    {
        if (PluginManager.netAvailable == false)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.");


            return;
        }
		bool success = false;
		// The ad plugin answers through this callback. True unlocks the icon and plays the unlock
		// sound; false only shows the connection alert.
		PluginManager.Instance.ShowInterstitialRewardAd(delegate(bool flag) {
			if (flag)
            {
                SetUnlocked();
                AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_Unlock, 1f, 0f);
                success = true;
            }
            else
            {
                PluginManager.Instance.internalSDk.popAlertDialog("Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.");

               success = false;
   			}
        });		
    }

    private void unlockByIap()
    {
        Debug.Log("unlock by iap---------->");
    }

    private void OnAdsRewardHandler(string itemName, int amount, bool isSkipped)
    {
        // A skipped video leaves the icon locked.
        if (!isSkipped)
        {
            SetUnlocked();
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_Unlock, 1f, 0f);
        }
    }


    public void UnlockDecoration(int type)
    {
        Debug.Log("==========UnlockDecoration====="+type);
        Debug.Log("==========unlockType====="+unlockType);
        // Unlocks only when the broadcast number equals the integer value of unlockContent.
        // PurchaseController sends 1 with the decoration event and 2 with the food event.
        if (type == (int)unlockContent)
        {
            SetUnlocked();;
        }
    }

    public void UnlockFood(int type)
    {
        if (type == (int)unlockContent)
        {
            SetUnlocked();;
        }
    }

    public void UnlockAll(int type)
    {
        // The number is ignored, so every enabled icon unlocks.
        SetUnlocked();
    }

    public void SetUnlocked()
    {
        // The unlock is saved first, so it is stored even when no lock image exists.
        UnlockManager.instance.SaveToolUnlock (unlockType, unlockTime, id);

        // Food events and image removal happen only while a lock image exists. A second call
        // therefore saves again and raises UnlockedAction but does not repeat the food event.
        // Example: foodID 3 with a lock image dispatches event_unlock_friedegg with 3.
        if (m_lockImg)
        {

            if (foodID != 0)
            {
                switch (foodID)
                {
                    case 1:
                        Messenger.DispatchEvent("event_unlock_omelette", 1);
                        break;

                    case 2:
                        Messenger.DispatchEvent("event_unlock_cornmeal", 2);

                        break;

                    case 3:
                        Messenger.DispatchEvent("event_unlock_friedegg", 3);

                        break;

                    case 4:
                        Messenger.DispatchEvent("event_unlock_waffle", 4);

                        break;


                    case 5:
                        Messenger.DispatchEvent("event_unlock_croissant", 5);

                        break;
           

                }
            }

            GameObject.Destroy(m_lockImg.gameObject);
            m_lockImg = null;
        }

        isLocked = false;

        if (UnlockedAction != null)
        {
            UnlockedAction(this);
        }
    }

    public void SetLocked()
    {
        

        // Does nothing when a lock image already exists or no sprite is set, so repeated calls do
        // not stack images.
        if (m_lockImg == null && lockSprite != null)
        {
            GameObject tmpImg = new GameObject("lockImg");
            m_lockImg = tmpImg;

            // A parent with a RectTransform marks a UI hierarchy, so a UI Image is used. Otherwise
            // a SpriteRenderer on the UI sorting layer and layer is used. The icon must have a
            // parent at this point.
            if (transform.parent.GetComponent<RectTransform>() != null)
            {
                Image tmpImage = tmpImg.AddComponent<Image>();
                // Keeps the lock image from catching pointer hits meant for the content beneath
                // it.
                tmpImage.raycastTarget = false;

                tmpImage.sprite = lockSprite;
                tmpImage.rectTransform.SetParent(transform);
                tmpImage.transform.localPosition = lockImgPos;
                tmpImage.transform.localScale = Vector3.one * lockImgScale;
                // Sizes the rect to the sprite's pixel size; lockImgScale still applies through
                // localScale.
                tmpImage.SetNativeSize();
            }
            else
            {
                SpriteRenderer tmpSp = tmpImg.AddComponent<SpriteRenderer>();
                tmpSp.sprite = lockSprite;
                tmpSp.transform.SetParent(transform);
                tmpSp.transform.localPosition = lockImgPos;
                tmpSp.transform.localScale = Vector3.one*lockImgScale;
                tmpSp.sortingLayerName = "UI";  
                tmpImg.layer = LayerMask.NameToLayer("UI");    
            }
        }
    }


}
