/*
 * Instantiates the "Prefab/PopupLayer" resource under the root object named Canvas, keeping its
 * local pose and then resetting scale and position. It returns the PopupLayer component, or null
 * when the prefab cannot be loaded.
 */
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
        RectTransform layerPrefab = Resources.Load<RectTransform>("Prefab/PopupLayer");
        if (layerPrefab)
        {
            RectTransform layer = UnityEngine.Object.Instantiate(layerPrefab);
            layer.SetParent(GameObject.Find("/Canvas").transform, false);
            layer.localScale = Vector3.one;
            layer.localPosition = Vector3.zero;
            return layer.GetComponent<PopupLayer>();
        }
        return null;
    }
}
