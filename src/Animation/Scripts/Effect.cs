/*
 * Base component for effects that can show and disappear. Subclasses override Show and Disappear:
 * Show raises OnShowBegin, and subclasses call showEnd or disAppearEnd when their animation
 * finishes. While enabled, each instance listens for one global messenger event. DisAppearUI
 * broadcasts that event, so every enabled effect with showDisappearEffect set runs Disappear after
 * disappearDelayTime. For both show and disappear, a delay above 0.01 seconds runs through a
 * coroutine, and a shorter delay runs at once.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System;

public class Effect : MonoBehaviour {

	public bool autoShow = true;
	public Transform effectTarget;
	public float delayTime = 0f;
	public bool showDisappearEffect = true;
	public float disappearDelayTime = 0;

	public event Action OnShowBegin;
	public event Action OnShowEnd;
	public event Action OnDisappearEnd;

	public const string EVENT_UI_DISAPPEAR_EFFECT = "event_ui_disappear_effect";	

	void Update()
	{
	}

	protected virtual void OnEnable()
	{
		Messenger.AddListener(Effect.EVENT_UI_DISAPPEAR_EFFECT, OnDisappear);
	}
	
	/// <summary>
	/// Removing the listener here keeps disabled or destroyed effects from reacting to later
	/// DisAppearUI broadcasts.
	/// </summary>
	protected virtual void OnDisable()
	{
		Messenger.RemoveListener(Effect.EVENT_UI_DISAPPEAR_EFFECT, OnDisappear);
	}

	public static void DisAppearUI()
	{
		Messenger.DispatchEvent (Effect.EVENT_UI_DISAPPEAR_EFFECT);
	}

	void OnDisappear()
	{
		if (showDisappearEffect == false)
			return;
		DelayDisappear (disappearDelayTime);
	}

	protected virtual void Start()
	{
	}

	public virtual void Show()
	{
		if (OnShowBegin != null) {
						OnShowBegin ();
				}
	}
	
	public void DelayShow(float time)
	{
		if (time > 0.01f) {
			StartCoroutine(DoDelayShow(time));
				
		} else {
			Show();
		}

	}

	IEnumerator DoDelayShow(float time)
	{
		yield return new WaitForSeconds (time);
		Show ();
	}

	public virtual void Disappear()
	{
	}

	public void DelayDisappear(float time)
	{
		if (time > 0.01f) {
			StartCoroutine(DoDelayDisAppear(time));
		}else {
			Disappear();
		}
	}
	
	IEnumerator DoDelayDisAppear(float time)
	{
		yield return new WaitForSeconds (time);
		Disappear ();
	}

	protected void showEnd()
	{
		if (OnShowEnd != null)
			OnShowEnd ();
	}

	protected void disAppearEnd()
	{
		if (OnDisappearEnd != null)
			OnDisappearEnd ();
	}

}
