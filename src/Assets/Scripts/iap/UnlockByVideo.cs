/*
 * Popup that offers to close, open the shop, watch a reward video or buy everything. Start wires
 * pointer-down handlers for whichever buttons are assigned and picks packageBtn from the static
 * packageBtnName. It then shows the view, plays the open sound and registers with PopUpManager;
 * OnDestroy unregisters it. A finished, unskipped video raises unlockAction with true, and the
 * popup destroys itself after any reward callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.EventSystems;

public class UnlockByVideo : PurchaseController {

	/// <summary>
	/// Set before the popup starts; it selects which child becomes packageBtn.
	/// </summary>
	public static string packageBtnName;
	public event Action<bool> unlockAction;
    public Transform closeBtn;
    public Transform shopBtn;
    public Transform videoBtn;
    public Transform fullVersionBtn;
    public Transform packageBtn;
	public const string CharacterBtn = "btn_character";
	public const string DecorationBtn = "btn_decoration";
	public const string LevelBtn = "btn_level";
	private ViewEffect m_viewEffect;
	private bool m_clickEnable = true;

    void Start () {
        // addclick event

        if (closeBtn != null)
        {
            // The handlers run on pointer down rather than on a full click.
            MyEventTriggerListener.Get(closeBtn.gameObject).OnDown += (GameObject go, PointerEventData eventData) =>  
                {
                    OnClickClose();
                };
        }

        if (shopBtn != null)
        {
            MyEventTriggerListener.Get(shopBtn.gameObject).OnDown += (GameObject go, PointerEventData eventData) =>  
                {
                    OnClikGoShop();
                };
        }

        if (videoBtn != null)
        {
            MyEventTriggerListener.Get(videoBtn.gameObject).OnDown += (GameObject go, PointerEventData eventData) =>  
                {
                    OnClikWatchVideo();
                };
        }

        if (fullVersionBtn != null)
        {
            MyEventTriggerListener.Get(fullVersionBtn.gameObject).OnDown += (GameObject go, PointerEventData eventData) =>  
                {
                    this.BuyAll();
                };
        }

		if (packageBtn != null)
		{
			// Any inspector value is discarded. If packageBtnName matches none of the three names,
			// packageBtn stays null.
			packageBtn = null;
		}

		switch (packageBtnName)
		{
		case CharacterBtn : 
			packageBtn = this.transform.Find ("GameObject/btn_character");
			break;
		case LevelBtn :
			packageBtn = this.transform.Find ("GameObject/btn_level");
			break;
		case DecorationBtn :
			packageBtn = this.transform.Find ("GameObject/btn_decoration");
			break;
		}

		m_viewEffect = GetComponent<ViewEffect> ();
		// The view appears after 0.1 s, and showEffects starts the child scale effects at 0.5 s.
		m_viewEffect.DelayShow(0.1f);
        this.onOpen();
        PopUpManager.Instance.addView (transform);

        StartCoroutine (showEffects ());
    }


    IEnumerator showEffects()
    {
        yield return new WaitForSeconds( 0.5f );
        Effect[] effects = transform.GetComponentsInChildren<ScaleEffect> ();
        foreach (Effect effect in effects)
        {
            effect.Show ();
        }

    }

    void OnDestroy()
    {
        PopUpManager.Instance.removeView (transform);
    }


    protected override void OnClickClose()
    {
        base.OnClickClose();

        // Only the first close does anything, so repeated presses do not replay the sound or the
        // disappear effect.
        if (m_clickEnable == false)
        {
            return;
        }
        m_clickEnable = false;
        onClose();
        m_viewEffect.Disappear ();
    }

    public void OnClikWatchVideo( )
    {

		if (PluginManager.netAvailable == false)
		{
			PluginManager.Instance.internalSDk.popAlertDialog("Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.");
            // Replays the popup sound along with the alert; no video popup is created.
            this.onOpen();
			return;
		}
		RectTransform itemPrefab = Resources.Load<RectTransform>("RewardAds");
		if (itemPrefab)
		{
			Transform item = (RectTransform)GameObject.Instantiate (itemPrefab);
            RewardAds rewardAds = item.GetComponent<RewardAds> ();
            rewardAds.OnReward += OnReward;
			item.SetParent(GameObject.Find("/Canvas").transform, false);
		}

    }

    public void OnClikGoShop()
    {
		ShopPopUpController.ShowShop (GameObject.Find("/Canvas").transform);
		// Destroying the popup also removes it from PopUpManager through OnDestroy.
		GameObject.Destroy (this.gameObject);
    }

    private void OnReward (string itemName, int amount, bool isSkipped)
    {
        // Music volume is set back to full and the unlock sound plays whether or not the video was
        // skipped.
        AudioManager.Instance.bgMusicVolume = 1.0f;
        AudioManager.Instance.PlaySoundEffect (SoundConfig.Sound_Unlock, 1f, 0.1f);
        if (!isSkipped && unlockAction != null)
        {
            unlockAction (true);
        }
        GameObject.Destroy (this.gameObject);
    }
}
