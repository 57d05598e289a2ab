/*
 * Animates a decoration vertically with DOTween when it starts. With isAutoFall it drops from
 * fallHeight above its placed position down to that position. With isAutoDestroy alone it moves
 * down by fallHeight. On landing it may set its sorting order, call fallEndCallBack, and then fade
 * out and destroy itself.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class DecoTool : MonoBehaviour
{
    public bool isAutoFall;
    public bool isAutoDestroy;
    public bool isNormal = true;
    public float fallHeight = 1f;
    public float fallTime = 0.4f;
    public Action fallEndCallBack;

    void Start()
    {
        // With both flags off, the object stays where it was placed.
        if (!isAutoFall && !isAutoDestroy)
        {
            return;
        }
        Vector3 end = transform.position;
        if (isAutoFall)
        {
            // For example, placed at y 2 with fallHeight 1, it starts at y 3 and falls back to y
            // 2.
            transform.position = end + new Vector3(0, fallHeight, 0);
        }
        else
        {
            end -= new Vector3(0, fallHeight, 0);
        }
        transform.DOMove(end, fallTime).SetEase(Ease.InQuad).OnComplete(Land);
    }

    void Land()
    {
        if (isNormal && transform.parent != null)
        {
            // Uses the sibling index as the sorting order, so later children draw over earlier
            // ones. This requires a SpriteRenderer.
            GetComponent<SpriteRenderer>().sortingOrder = transform.GetSiblingIndex();
        }
        if (fallEndCallBack != null)
        {
            fallEndCallBack();
        }
        if (isAutoDestroy)
        {
            // Fades over another fallTime, then destroys the object.
            GetComponent<SpriteRenderer>().DOFade(0, fallTime).OnComplete(() => Destroy(gameObject));
        }
    }
}
