/*
 * Yes/no confirmation popup. On Start it plays the popup sound, sends "event_popup", connects both
 * buttons and shows either the picture or the text, depending on isPicInfo. Each button raises
 * OnCallBack with true for yes or false for no, then closes through UIEffect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

using UnityEngine.EventSystems;

//confirm pop up
public class PopupLayer : MonoBehaviour
{
    public RectTransform bg;
	public RectTransform root;
    public Text txtInfo;
	public Image picInfo;
	public Image btnYES;
	public Image btnNo;

    //use pic or text
    public bool isPicInfo = true;

	private bool btnClickEnable = true;

	private void Start()
	{
		AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_popup, 0.5f, 0f);
		Messenger.DispatchEvent("event_popup");

		MyEventTriggerListener.Get(this.btnYES.gameObject).OnClick += this.OnClickYES;
		MyEventTriggerListener.Get(this.btnNo.gameObject).OnClick += this.OnClickNO;

		if (this.isPicInfo)
		{
            this.picInfo.gameObject.SetActive(true);
            this.txtInfo.gameObject.SetActive(false);	
		}
		else
		{
			this.picInfo.gameObject.SetActive(false);
            this.txtInfo.gameObject.SetActive(true);
		}
	}

    private void Update()
    {

    }

    public void UpdateTexte(string info)
    {
		// A null or empty string leaves the current text unchanged.
		if (!string.IsNullOrEmpty(info))
		{
			this.txtInfo.text = info;
		}
    }

    public void UpdateSize(Vector2 size)
    {
        this.bg.sizeDelta = size;
        // The text area is 80% of the background. Example: 500x450 gives 400x360.
        this.txtInfo.rectTransform.sizeDelta = size *0.8f;
    }

	public void OnClickYES(GameObject go ,PointerEventData eventData)
	{
        // Clicks are ignored while this component is disabled.
        if (this.enabled)
        {
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1f, 0f);
            if (this.OnCallBack != null)
            {
                this.OnCallBack(true);
            }

            this.Close();
        }
	}

    /// <summary>
    /// Subscribers run before the popup starts closing, so they should attach right after creation.
    /// </summary>
    public event Action<bool> OnCallBack;

	public void OnClickNO(GameObject go, PointerEventData eventData)
	{
        
        if (this.enabled)
        {
            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1f, 0f);
            if (this.OnCallBack != null)
            {
                this.OnCallBack(false);
            }

            Close();
        }
	}

	private void Close()
	{
        btnClickEnable = false;

		AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_popup, 0.5f, 0f);

        this.gameObject.GetComponent<UIEffect>().Disappear();

	}
}
