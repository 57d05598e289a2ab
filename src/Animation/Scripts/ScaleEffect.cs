/*
 * Scale animation built on Effect with DOTween. Show and Disappear pick a tween of localScale from
 * scaleType, moving between scaleFrom and scaleTo over tweenTime. Enter plays once and calls
 * showEnd when it finishes. Loop and EnterAndLoop yoyo forever and never call showEnd. Every
 * disappear variant first kills the transform's running tweens, then shrinks and calls
 * disAppearEnd. With None, Show and Disappear only run the base behaviour.
 */
using UnityEngine;
using DG.Tweening;

public class ScaleEffect : Effect
{
	public enum ScaleType
	{
		None = 0,
		Enter,
		Loop,
		EnterAndLoop,
	}

	public ScaleType scaleType;

	public bool isAutoStart;

	public float scaleFrom;
	public float scaleTo = 1;

	public float tweenTime = 0.5f;

	protected override void Start()
	{
		if (isAutoStart)
		{
			// With isAutoStart the object starts at zero scale even when autoShow is false, and
			// stays invisible until Show is called from elsewhere.
			transform.localScale = Vector3.zero;
			if (autoShow)
			{
				DelayShow(delayTime);
			}
		}
	}

	public override void Show()
	{
		base.Show ();
		if (scaleType == ScaleType.Enter)
		{
			ScaleEnter();
		}
		else if (scaleType == ScaleType.Loop)
		{
			ScaleLoop();
		}
		else if (scaleType  == ScaleType.EnterAndLoop)
		{
			ScaleEnterAndLoop();
		}
	}
	
	public override void Disappear()
	{
		base.Disappear ();

		if (scaleType == ScaleType.Enter)
		{
			ScaleDisappear ();
		}
		else if (scaleType == ScaleType.Loop)
		{
			ScaleLoopDisappear();
		}
		else if (scaleType == ScaleType.EnterAndLoop)
		{
			ScaleEnterAndLoopDisappear();
		}
	}
	
	void ScaleEnter()
	{
		transform.localScale = Vector3.one * scaleFrom;
		transform.DOScale(Vector3.one * scaleTo, tweenTime).OnComplete(showEnd);
	}

	void ScaleDisappear()
	{
		// DOKill(false) stops running tweens without completing them, so the OnComplete of an
		// unfinished enter tween (showEnd) does not fire.
		transform.DOKill(false);
		transform.localScale = Vector3.one * scaleTo;
		transform.DOScale(Vector3.one * scaleFrom, tweenTime).OnComplete(disAppearEnd);
	}

	void ScaleLoop()
	{
		transform.localScale = Vector3.one * scaleFrom;
		transform.DOScale (Vector3.one * scaleTo, tweenTime)
			.SetLoops(-1,LoopType.Yoyo);
	}

	void ScaleLoopDisappear()
	{
		transform.DOKill(false);
		transform.localScale = Vector3.one * scaleTo;
		// Loop disappears to zero rather than to scaleFrom, unlike Enter.
		transform.DOScale (Vector3.zero, tweenTime)
			.OnComplete (disAppearEnd);
	}

	void ScaleEnterAndLoop()
	{
		// Tweens from the current scale (zero after auto start) to scaleFrom in a fixed 0.5
		// seconds, then starts the endless yoyo between scaleFrom and scaleTo.
		transform.DOScale (Vector3.one * scaleFrom, 0.5f)
			.OnComplete(delegate() {
				transform.DOScale (Vector3.one * scaleTo, tweenTime)
					.SetLoops(-1,LoopType.Yoyo);
			});
	}

	void ScaleEnterAndLoopDisappear()
	{
		transform.DOKill(false);
		transform.localScale = Vector3.one * scaleTo;
		transform.DOScale (Vector3.zero, tweenTime)
			.OnComplete (disAppearEnd);
	}

	/// <summary>
	/// Only acts for Enter; shrinks back to scaleFrom without killing earlier tweens and without
	/// any callback.
	/// </summary>
	public void ShowReverse()
	{
		if (scaleType == ScaleType.Enter)
		{
			transform.DOScale(Vector3.one * scaleFrom, tweenTime);
		}
	}

	public void ShowForward()
	{
		if (scaleType == ScaleType.Enter)
		{
			base.Show ();
			transform.DOScale(Vector3.one * scaleTo, tweenTime).OnComplete(showEnd);
		}
	}

	
}
