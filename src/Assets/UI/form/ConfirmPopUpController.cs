using UnityEngine;

using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class ConfirmPopUpController : PopupLayer
{
    public ConfirmPopUpController()
    {
    }

    private void Awake()
    {
      
    }

    public static PopupLayer CreateAlert( )
    {
        RectTransform old_layer = Resources.Load<RectTransform>("Prefab/PopupLayer");
        if (old_layer)
        {
            RectTransform layer = UnityEngine.Object.Instantiate(old_layer) as RectTransform;
            layer.SetParent(GameObject.Find("/Canvas").transform, false);
            layer.localScale = Vector3.one;
            layer.localPosition = Vector3.zero;
            return layer.GetComponent<PopupLayer>();
        }
        return null;
    }
}
