/*
 * Exit confirmation dialog built from the cached "Prefab/ExitLayer" prefab. Yes quits the
 * application, and No plays the popup sound and dismisses the dialog through its UIEffect. The
 * close button is hidden at start but is still wired to dismiss it. A single flag lets only the
 * first Yes or No click act.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.EventSystems;

public class ExitPopUp : MonoBehaviour
{
    public Image bg;
    public Image btnYes;
    public Image btnNo;
    public Image btnClose;
    public Image root;

    /// <summary>
    /// Cleared by the first Yes or No click and never set back, so repeated taps during the dismiss
    /// animation are ignored.
    /// </summary>
    private bool btnClickEnable = true;

    public static RectTransform ExitLayer
    {
        get
        {
            if (m_layer == null)
            {
                // Loaded once and kept in a static field, so later CreateAlert calls reuse the
                // same prefab reference.
                m_layer = Resources.Load<RectTransform>("Prefab/ExitLayer");
            }

            return m_layer;
        }
    }

    private static RectTransform m_layer = null;
    protected void Start()
    {
        btnClose.gameObject.SetActive(false);

        MyEventTriggerListener.Get(btnNo.gameObject).OnClick += OnClickNo;
        MyEventTriggerListener.Get(btnYes.gameObject).OnClick += OnClickYes;

        MyEventTriggerListener.Get(btnClose.gameObject).OnClick += OnClickClose;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="go"></param>
    /// <param name="eventData"></param>
    public void OnClickClose(GameObject go, PointerEventData eventData)
    {
        gameObject.GetComponent<UIEffect>().Disappear();
    }

    public void OnClickYes(GameObject go, PointerEventData eventData)
    {
        if (!btnClickEnable)
        {
            return;
        }
        btnClickEnable = false;
        if (enabled)
        {
            Application.Quit();
        }
    }

    public void OnClickNo(GameObject go, PointerEventData eventData)
    {

        if (!btnClickEnable)
        {
            return;
        }
        btnClickEnable = false;

        Close();
    }

    private void Close()
    {
        btnClickEnable = false;
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_popup, 0.5f, 0);
        gameObject.GetComponent<UIEffect>().Disappear();
    }
    public static ExitPopUp CreateAlert()
    {
        RectTransform layerPrefab = ExitLayer;

        if (layerPrefab)
        {
            RectTransform layer = UnityEngine.Object.Instantiate(layerPrefab);
            layer.SetParent(GameObject.Find("/Canvas").transform, false);
            layer.localScale = Vector3.one;
            layer.localPosition = Vector3.zero;
            return layer.GetComponent<ExitPopUp>();
        }
        return null;
    }
}
