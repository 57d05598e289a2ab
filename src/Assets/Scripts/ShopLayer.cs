/*
 * Full shop popup. Start connects six buttons to one handler that branches on each button's
 * BaseObject tag. Purchases pass false as isAutoClose. Start does not call base.Start, so the
 * onOpen step in ShopPopUpController.Start does not run for this layer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShopLayer : ShopPopUpController
{
    public GameObject m_fullPack;
    public GameObject m_decPack;
    public GameObject m_foodPack;
    public GameObject m_adsPack;
    public GameObject m_restorePack;
    public GameObject m_close;

    public bool m_btnEnable = true;

    protected override void Start()
    {
        MyEventTriggerListener.Get(m_fullPack).OnClick += OnClickCallback;
        MyEventTriggerListener.Get(m_decPack).OnClick += OnClickCallback;
        MyEventTriggerListener.Get(m_foodPack).OnClick += OnClickCallback;
        MyEventTriggerListener.Get(m_adsPack).OnClick += OnClickCallback;
        MyEventTriggerListener.Get(m_restorePack).OnClick += OnClickCallback;
        MyEventTriggerListener.Get(m_close).OnClick += OnClickCallback;
    }

    void Update()
    {
        
    }

    void OnClickCallback(GameObject go, PointerEventData eventData)
    {
        if (!m_btnEnable)
        {
            return;
        }

        // Tag map: 0 full pack, 1 food, 2 decoration, 3 ad removal, 4 restore, 5 close. Tags 3 and
        // 4 mean something different in MiniShopLayer.
        int tag = go.GetComponent<BaseObject>().tag;

        Debug.Log("====on shop button click  " + tag);

        switch (tag)
        {
            case 5:// close
                // Turned off before closing so that clicks during the disappear animation are
                // ignored.
                m_btnEnable = false;
                OnClickClose();
                break;

            case 4:
                OnClickShopRestore();
                break;

            case 0:
                OnClickShopBuyAll(false);
                break;

            case 1:
                OnClickShopBuyFood(false);
                break;

            case 2:
                OnClickShopBuyDecoration(false);
                break;

            case 3:
                OnClickShopBuyAds(false);
                break;


            default:
                break;
        }


    }


}
