/*
 * Animates a tool pouring into a target object. DoPourIngredient builds one DOTween sequence with
 * these steps: jump to the target plus targetOffset, tilt by rotateAngle, wait or hop for
 * pourTime, tilt back, then optionally fly off and destroy itself. The callbacks run in this
 * order: onPourBegin, onPouring, onPourFinish, onPourFinishRotate, onPourEnd. The static isPouring
 * flag is shared by every instance. It is true from the call until the finish step.
 */
using UnityEngine;
using DG.Tweening;

public class PourTool : MonoBehaviour
{
  
    public GameObject target;
    public GameObject triggle;
    
    public Vector3 targetOffset = Vector3.zero;

    public PourAnimationType animationType;
    
    public float rotateAngle = 90f;
    public float pourTime = 3.0f;
    public float tweenTimeDisappear = 0.8f;
    public bool disAppearAffterEffect = true;


    public VoidDelegate onPourBegin;
    public VoidDelegate onPouring;
    public VoidDelegate onPourFinish;
    public VoidDelegate onPourFinishRotate;
    public VoidDelegate onPourEnd;

    public enum PourAnimationType
    {
        Normal = 0,
        Jump = 1,
        Circle = 2,
    }

    public static bool isPouring=false;

    void Start()
    {
        // Start falls back to this object when target or triggle is left empty in the inspector.
        if (target == null) target = this.gameObject;

        if (triggle == null) triggle = this.gameObject;
    }

    /// <summary>
    /// 往目标对象的相应位置倒入原料
    /// </summary>
    public void DoPourIngredient()
    {
        isPouring = true;

        Sequence mySequence = DOTween.Sequence();
        // The SetDelay applies to the sequence that Append returns, so the whole sequence waits
        // 0.2 s. The jump is one hop of height 1 lasting 1 second.
        mySequence.Append(this.gameObject.transform.DOJump(target.transform.position + targetOffset, 1, 1, 1.0f)).SetDelay(0.2f);
        mySequence.AppendCallback(() =>
        {
            if (onPourBegin != null) onPourBegin();
        });
        mySequence.Append(this.gameObject.transform.DORotate(new Vector3(0, 0, rotateAngle), 0.5f, RotateMode.LocalAxisAdd));
        mySequence.AppendCallback(() =>
        {
            if (onPouring != null) onPouring();
        });

        if (animationType == PourAnimationType.Normal)
        {
            mySequence.AppendInterval(pourTime);
        }
        else if (animationType == PourAnimationType.Jump)
        {
            // Ends at half the vertical offset. For example, an offset of (0,2,0) finishes 1 unit
            // above the target after 3 hops over pourTime.
            Vector3 endJumpTrans = target.transform.position + new Vector3(targetOffset.x, targetOffset.y / 2.0f, targetOffset.z);
            mySequence.Append(this.gameObject.transform.DOJump(endJumpTrans, 1, 3, pourTime));
        }
        else if (animationType == PourAnimationType.Circle)
        {
            Vector3 startTrans = this.transform.localPosition;

        }

        mySequence.AppendCallback(() =>
        {
            isPouring = false;
            if (onPourFinish != null) onPourFinish();
        });
        mySequence.AppendInterval(0.5f);
        mySequence.Append(this.gameObject.transform.DORotate(new Vector3(0, 0, -rotateAngle), 0.5f, RotateMode.LocalAxisAdd));
        mySequence.AppendCallback(() =>
        {
            if (onPourFinishRotate != null) onPourFinishRotate();
        });

        if (disAppearAffterEffect)
        {
            // Flies to world x = 10 with an InOutBack ease.
            mySequence.Append(this.gameObject.transform.DOMove(new Vector3(10.0f, 0.0f, 0.0f), tweenTimeDisappear).SetEase(Ease.InOutBack));
        }
        mySequence.AppendCallback(() =>
        {
            if (disAppearAffterEffect)
            {
                // onPourEnd is still invoked after Destroy in this same callback, because Unity
                // removes the object only at the end of the frame.
                GameObject.Destroy(this.gameObject.gameObject);
            }
            if (onPourEnd != null) onPourEnd();
        });

    }

    public delegate void VoidDelegate();

}
