/*
 * Runs the in-game UI overlay with DOTween. It slides the top buttons in, pops the "eat again" and
 * "tap eat" panels, loops a hand hint between two points, and shows or hides a pulsing next
 * button. Steps ask for the next button through its show and hide events. Clicking it hides it and
 * broadcasts EVENT_CLICK_NEXT_BTN through Messenger, and a show/hide flag keeps repeated requests
 * from stacking tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class GameUIController : MonoBehaviour {

	public RectTransform btnHome;
	public RectTransform btnStore;
	public RectTransform btnMoregame;
	public RectTransform btnNext;
	public RectTransform handTip;
	private Sequence m_HandTipQue;

	public const string EVENT_CLICK_NEXT_BTN = "EVENT_CLICK_NEXT_BTN";
	public const string EVENT_SHOW_NEXT_BTN = "EVENT_SHOW_NEXT_BTN";
	public const string EVENT_HIDE_NEXT_BTN = "EVENT_HIDE_NEXT_BTN";

	public Transform[] scrollList;

	public RectTransform eatAgain;
	public RectTransform tapEat;

    /// <summary>
    /// Guards ShowNextBtn and HideNextBtn so only a real change of state starts tweens; a second
    /// show while already shown does nothing.
    /// </summary>
    private bool isNextButtonShow;

	void Awake () {
		
	}

	void Start () {
	}

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

	public void UnlockToolsAndDecoras(){

	}

	void UnlockToolIcons(Transform icons){
		if (icons) {
			
		}
	}

	public void UnlockLevels(){
	}

	public void HideHandTip(){
		m_HandTipQue.Kill (false);
		handTip.gameObject.SetActive (false);
	}

	public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during){
		m_HandTipQue.Kill (false);
		handTip.gameObject.SetActive (true);
		handTip.GetComponentInChildren<Image> ().color = Color.white;
		handTip.position = startPos;
		handTip.transform.SetAsLastSibling();

		// One cycle fades in for 0.2s, moves for during, fades out for 0.2s and waits 0.2s, so
		// during 1 gives a 1.6s period; SetLoops(-1) repeats it until killed, each loop starting
		// the move again from startPos.
		m_HandTipQue = DOTween.Sequence ();
		m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(1f, 0.2f))
					.Append(handTip.DOMove(endPos, during).SetEase(Ease.OutSine))
					.Append(handTip.GetComponentInChildren<Image>().DOFade(0f, 0.2f))
					.AppendInterval(0.2f)
					.SetLoops(-1)
					.Play();
	}

	public IEnumerator ShowUI(float delay = 0f){
		yield return new WaitForSeconds(delay);
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
		btnStore.DOAnchorPosY (-60f, 0.2f).SetEase(Ease.OutBack);
		btnHome.DOAnchorPosY (-60f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
		btnMoregame.DOAnchorPosY (-60f, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
		AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.2f);
		// Callers that yield on this coroutine resume a second after the buttons start dropping,
		// once their staggered tweens have ended.
		yield return new WaitForSeconds (1f);
	}

	public void ShowEatAgain(){
		eatAgain.transform.localScale = Vector3.zero;
		eatAgain.gameObject.SetActive (true);
		eatAgain.transform.DOScale (Vector3.one, 0.35f);
	}

	public void HideEatAgain(){
		eatAgain.transform.DOScale (Vector3.zero, 0.35f).SetEase(Ease.InBack).OnComplete(delegate () {
			eatAgain.gameObject.SetActive(false);
		});
	}
	public void ShowTapEat(){
		tapEat.transform.localScale = Vector3.zero;
		tapEat.gameObject.SetActive (true);
		// Pops in over 0.35s, stays two seconds, then shrinks and deactivates, about 2.7s in
		// total.
		tapEat.transform.DOScale (Vector3.one, 0.35f).SetEase(Ease.OutBack).OnComplete(delegate () {
			tapEat.transform.DOScale (Vector3.zero, 0.35f).SetEase(Ease.InBack).SetDelay(2f).OnComplete(delegate () {
				tapEat.gameObject.SetActive(false);
			});
		});
	}

    public void OnHomeBtnClick()
    {
        SceneManager.LoadScene("Map");

		AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button);
	}


    public void OnNextButtonClick()
    {
		// Hiding first turns off the button's raycast, so a second tap cannot dispatch the event
		// twice.
		HideNextBtn();

		AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button);

        Messenger.DispatchEvent(EVENT_CLICK_NEXT_BTN);
    }



    public void ShowNextBtn()
    {
        if (isNextButtonShow)
            return;

        isNextButtonShow = true;
        
        btnNext.gameObject.SetActive(true);

        // Raycasts come on only when the slide ends, so the button can't be tapped mid-slide.
        btnNext.DOAnchorPosX(-20, 0.5f).OnComplete(delegate() { btnNext.GetComponent<Image>().raycastTarget = true; });

        btnNext.DOScale(1.2f, 0.3f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    private static TweenCallback fn;

    public void HideNextBtn()
    {
        if (!isNextButtonShow)
            return;
        isNextButtonShow = false;
        
        btnNext.GetComponent<Image>().raycastTarget = false;

        // Killing without completing stops the endless pulse and any unfinished slide-in, whose
        // OnComplete would otherwise turn raycasts back on.
        btnNext.DOKill(false);
        btnNext.DOScale(Vector3.one,0.1f);
        btnNext.DOAnchorPosX(100, 0.5f).OnComplete(delegate () { });
    }
}
