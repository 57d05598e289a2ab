/*
 * Rating prompt created by CreateAlert under the root "/Canvas". "Rate us" records through
 * UnlockManager that the player rated, then opens the SDK's rating flow. "Why" opens a
 * confirmation popup: yes does the same as rating, and no resets UnlockManager's level-complete
 * count. btnClickEnable blocks repeated clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RateUsPopUp : MonoBehaviour
{
    public Image bg;
    public Image btnRateus;
    public Image btnWhy;
    public Image btnClose;
    public Image root;

    private bool btnClickEnable = true;
    // Use this for initialization
    protected void Start()
    {
        // The close button starts hidden, so the player has to choose one of the two other
        // buttons. Its click handler is still registered.
        this.btnClose.gameObject.SetActive(false);

        MyEventTriggerListener.Get(this.btnWhy.gameObject).OnClick += this.OnClickWhy;
        MyEventTriggerListener.Get(this.btnRateus.gameObject).OnClick += this.OnClickRateUs;
        MyEventTriggerListener.Get(this.btnClose.gameObject).OnClick += this.OnClickClose;
    }

    public void OnClickClose(GameObject go, PointerEventData eventData)
    {
        this.gameObject.GetComponent<UIEffect>().Disappear();
    }

    public void OnClickRateUs(GameObject go, PointerEventData eventData)
    {
        if (!this.btnClickEnable)
        {
            return;
        }

        // Set back to true just below, but Close sets it to false again, so clicks during the
        // disappear animation are ignored.
        this.btnClickEnable = false;

        if (this.enabled)
        {
			UnlockManager.instance.SaveRateused();
			PluginManager.Instance.internalSDk.rateUs();
        }

        this.btnClickEnable = true;
        this.Close();
    }

    public void OnClickWhy(GameObject go, PointerEventData eventData)
    {
        if (!this.btnClickEnable)
        {
            return;
        }

        this.btnClickEnable = false;

        // The confirmation comes from ConfirmPopUpController.CreateAlert and is sized 500x450,
        // which gives a 400x360 text area.
        PopupLayer lay = ConfirmPopUpController.CreateAlert();
        lay.UpdateTexte("Your suggestion and comments will be taken into consideration for our next app.");
        lay.UpdateSize(new Vector2(500f, 450f));

        // Runs after this popup has started closing, when the player answers the confirmation.
        lay.OnCallBack += delegate (bool obj)
        {
            Debug.Log("====================confirm=========");

            if (obj)
            {
                UnlockManager.instance.SaveRateused();
                PluginManager.Instance.internalSDk.rateUs();
            }
            else
            {
                UnlockManager.instance.ResetLvCompleteCount();
            }

            this.btnClickEnable = true;

        };

        // This popup closes at once, and the confirmation stays on screen by itself.
        this.Close();

    }

    private void Close()
    {
        this.btnClickEnable = false;
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_popup, 0.5f, 0f);
        this.gameObject.GetComponent<UIEffect>().Disappear();
    }

    /// <summary>
    /// Returns null when the "Prefab/RateusLayer" prefab cannot be loaded.
    /// </summary>
    public static RateUsPopUp CreateAlert()
    {
        RectTransform tipPrefab = Resources.Load<RectTransform>("Prefab/RateusLayer");

        if (tipPrefab)
        {
            RectTransform result = GameObject.Instantiate<RectTransform>(tipPrefab);
            result.SetParent(GameObject.Find("/Canvas").transform, false);
            result.localScale = Vector3.one;
            result.localPosition = Vector3.zero;

            return result.GetComponent<RateUsPopUp>();
        }

        return null;
    }

}
