/*
 * Base behaviour for one step of a module, whose grandparent is searched for a ModuleBase. Awake
 * snapshots every descendant's GameObjectCache once. Each OnEnable restores those snapshots,
 * listens for EVENT_CLICK_NEXT_BTN, runs the Comeout hook and takes the module's menuLayer, while
 * OnDisable drops the listener, clears guides and unloads unused assets. Steps move on by
 * deactivating themselves and activating a sibling named "Step" plus a suffix, so enabling and
 * disabling drive the flow. The rest are shared helpers for slide tweens, drag and touch toggling,
 * sorting layers during drags and Messenger button events.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;

public class StepBase : MonoBehaviour
{

    /// <summary>
    /// Raised only by stepDone, for whoever subscribed to this step.
    /// </summary>
    public event System.Action onStepDone;
    /// <summary>
    /// One-shot handler for the next button: onNextButtonClick clears it after each click, so a
    /// step must subscribe again every time it wants the next click.
    /// </summary>
    protected event System.Action _nextButtonClick;
    /// <summary>
    /// Run after every Movein finishes; it is one shared slot, so whatever action is set when a
    /// move ends is the one called.
    /// </summary>
    protected System.Action _moveinEndAction = null;
    protected System.Action _moveoutEndAction = null;
    protected const float enterTime = 0.8f;
    protected const float exitTime = 0.8f;
    /// <summary>
    /// Moveout uses this as an absolute world X to move to, not as an offset.
    /// </summary>
    protected const float exitPositionX = 10f;
    protected string[] voices8 = { "Great.mp3", "Nice.mp3", "Good job.mp3", "Fabulous.mp3", "Great choice.mp3", "Kids Laughing 2.mp3", "Kids Laughing3.mp3", "Good.mp3" };
    protected string[] voices10 = { "Great.mp3", "Nice.mp3", "Good job.mp3", "Fabulous.mp3", "Great choice.mp3", "Kids Laughing 2.mp3", "Kids Laughing3.mp3", "Good.mp3", "Yummy.mp3", "Wow you are very talented.mp3" };

    // cache obj
    protected Dictionary<string, Vector3> oriPositions = new Dictionary<string, Vector3>();
    protected Dictionary<string, string> oriUrls = new Dictionary<string, string>();
    protected Dictionary<string, bool> oriActives = new Dictionary<string, bool>();
    protected int m_initCount = 0;
    protected GameObject finger;
    protected MenuLayer menuLayer;
    private Quaternion qua;

    //the Name of the public layer under sorting layer
    protected const string frontsortingLayerName = "Front";
    /// <summary>
    /// Dragged food goes to the Front layer and returns to Item when it tweens back.
    /// </summary>
    protected const string itemsortingLayerName = "Item";

    #region Constructor & Life Cycle Funcs
    public StepBase()
    {
    }

    /// <summary>
    /// On first activation Awake runs before OnEnable, so the first ResetOriData restores the state
    /// cached here.
    /// </summary>
    private void Awake()
    {		
		CacheOriData(gameObject);
    }

    protected void Start()
    {
    }

    /// <summary>
    /// 场景被启用的时候，执行Comeout方法
    /// </summary>
    protected virtual void OnEnable()
    {
        Messenger.AddListener(GameUIController.EVENT_CLICK_NEXT_BTN, onNextButtonClick);
		ResetOriData(gameObject);
        Comeout();

        // transform.parent.parent must exist; if it has no ModuleBase, menuLayer keeps its
        // previous value.
        if (transform.parent.parent.GetComponent<ModuleBase>())
        {
            menuLayer = transform.parent.parent.GetComponent<ModuleBase>().menuLayer;        
        }
    }

    /// <summary>
    /// 场景不再显示时，执行OnDisable
    /// </summary>
    protected virtual void OnDisable()
    {
        // Dropping the listener keeps a hidden step from reacting to next clicks meant for the
        // active one.
        Messenger.RemoveListener (GameUIController.EVENT_CLICK_NEXT_BTN, onNextButtonClick);

		GuideManager.Instance.RemoveAllGuides ();
		Resources.UnloadUnusedAssets();
    }

	protected virtual void Comeout()
    {

    }

    /// <summary>
    /// Depth-first: each child is cached before its own children, and the object passed in is not
    /// cached itself, only its descendants; ResetOriData walks the same way.
    /// </summary>
    protected virtual void CacheOriData(GameObject go)
    {
        foreach (Transform stepChild in go.transform)
        {
            GameObjectCache childCache = stepChild.GetComponent<GameObjectCache>();
            if (childCache != null)               
            {
                childCache.CacheData();
            }
            CacheOriData(stepChild.gameObject);
        }
    }

    /// <summary>
    /// 恢复元素的原始状态
    /// </summary>
	protected virtual void ResetOriData(GameObject go)
    {
        foreach (Transform stepChild in go.transform)
        {
            GameObjectCache childCache = stepChild.GetComponent<GameObjectCache>();
            if (childCache != null)
            {
                childCache.ResetData();
            }
            ResetOriData(stepChild.gameObject);
        }
    }

    #endregion

    protected void onNextButtonClick()
    {
        if (_nextButtonClick != null)
            _nextButtonClick();

        _nextButtonClick = null;
    }

    protected void showTransform(Transform tform, System.Action callback = null)
    {
        tform.gameObject.SetActive(true);
		// Any name containing "tool" gets the slide sound; "tool_knife" also plays a warning
		// voice.
		if (tform.name.IndexOf ("tool") != -1) {
			
			AudioManager.Instance.PlaySoundEffect("Sounds/Tools slide in and out");
		}
		if (tform.name == "tool_knife")
			AudioManager.Instance.PlaySoundEffect ("Vo/Be careful. Don't cut your fingers", 1f, 1f);

        // Direction is chosen by world X but the move is local and relative: an object at x -8
        // slides 7.68 local units right, one at x 3 slides 7.68 left, over one second.
        if (tform.position.x < 0)
        {
            tform.DOLocalMoveX(7.68f, 1.0f).SetEase(Ease.OutBack).SetRelative().OnComplete(delegate() {
                if (callback != null)
                    callback();
            });
        }
        else
        {
            tform.DOLocalMoveX(-7.68f, 1.0f).SetEase(Ease.OutBack).SetRelative().OnComplete(delegate() {
                if (callback != null)
                    callback();
            });
        }
    }
    protected void hideTransform(Transform tform, bool toRight = true, System.Action callback = null)
    {
        var x = toRight ? 7.68f : -7.68f;
        // The object is destroyed when the slide ends, before the callback runs, so it cannot be
        // reused afterwards.
        tform.DOLocalMoveX(x, 0.7f).SetEase(Ease.InBack).SetRelative().OnComplete(delegate () {
            Destroy(tform.gameObject);
            if (callback != null)
                callback();
            
        });
    }

    // show next btn
    protected void showNextButton()
    {
        Messenger.DispatchEvent(GameUIController.EVENT_SHOW_NEXT_BTN);
    }
    // hide next btn
    protected void hideNextButton()
    {
        Messenger.DispatchEvent(GameUIController.EVENT_HIDE_NEXT_BTN);
    }
	protected void showResetButton(){
		Messenger.DispatchEvent ("EVENT_SHOW_RESET_BTN");
	}
	protected void hideResetButton(){
		Messenger.DispatchEvent ("EVENT_HIDE_RESET_BTN");
	}

	protected void showEatButton(){
		Messenger.DispatchEvent ("EVENT_SHOW_EAT_BTN");
	}
	protected void hideEatButton(){
		Messenger.DispatchEvent ("EVENT_HIDE_EAT_BTN");
	}

	protected void showEatAgainButton(){
		Messenger.DispatchEvent ("EVENT_SHOW_EATAGAIN_BTN");
	}
	protected void hideEatAgainButton(){
		Messenger.DispatchEvent ("EVENT_HIDE_EATAGAIN_BTN");
	}
	protected void showStartButton(){
		Messenger.DispatchEvent ("EVENT_SHOW_START_BTN");
	}
	protected void hideStartButton(){
		Messenger.DispatchEvent ("EVENT_HIDE_START_BTN");
	}

    protected void stepDone()
    {
        if (onStepDone != null)
            onStepDone();
    }

	/// <summary>
	/// Deactivating first runs this step's OnDisable before the sibling's OnEnable, so only one
	/// step listens for next clicks at a time; goStep(2) activates sibling Step2, which must exist.
	/// </summary>
	protected Transform goStep(int pStep)
    {
		Debug.Log ("goStep1: " + pStep + " from: " + gameObject.name);
        gameObject.SetActive(false);
        var newGame = transform.parent.Find("Step" + pStep);
        newGame.gameObject.SetActive(true);
        return newGame;
    }

	protected void GoHome(){
		SceneManager.LoadScene ("Home");
	}
	protected void GoMap(){
		SceneManager.LoadScene ("Map");
	}

	/// <summary>
	/// Same as the int overload with a text suffix; goStep("Start") activates StepStart.
	/// </summary>
	protected Transform goStep(string pStep)
    {
		Debug.Log ("goStep2: " + pStep + " from: " + gameObject.name);
		gameObject.SetActive(false);
        var newGame = transform.parent.Find("Step" + pStep);
        newGame.gameObject.SetActive(true);
        return newGame;
    }


    #region 自静态类方法
    /// <summary>
    /// Absent components are skipped. The BoxCollider2D is shared with the touch helpers, so
    /// disableTouch also turns off the collider that enableDrag turned on.
    /// </summary>
    protected void enableDrag(GameObject pGO)
    {
        if (pGO.GetComponent<MySpriteDrag>())
            pGO.GetComponent<MySpriteDrag>().enabled = true;
        if (pGO.GetComponent<BoxCollider2D>())
            pGO.GetComponent<BoxCollider2D>().enabled = true;
    }

    protected void disableDrag(GameObject pGO)
    {
        if (pGO.GetComponent<MySpriteDrag>())
            pGO.GetComponent<MySpriteDrag>().enabled = false;
        if (pGO.GetComponent<BoxCollider2D>())
            pGO.GetComponent<BoxCollider2D>().enabled = false;
    }

    protected void enableTouch(GameObject pGO)
    {
        if (pGO.GetComponent<SpriteTouch>())
            pGO.GetComponent<SpriteTouch>().enabled = true;
        if (pGO.GetComponent<BoxCollider2D>())
            pGO.GetComponent<BoxCollider2D>().enabled = true;
    }

    protected void disableTouch(GameObject pGO)
    {
        if (pGO.GetComponent<SpriteTouch>())
            pGO.GetComponent<SpriteTouch>().enabled = false;
        if (pGO.GetComponent<BoxCollider2D>())
            pGO.GetComponent<BoxCollider2D>().enabled = false;
    }
    #endregion

    /// <summary>
    /// Two relative tweens of +0.1 and -0.1 per axis make a pulse that returns to the start, e.g.
    /// scale 1 goes to 1.1 and back to 1 over 1.4s, then the callback runs.
    /// </summary>
    protected void doCompleteScale(Transform tform, System.Action callBack = null)
    {
        Sequence mSeq = DOTween.Sequence();
        mSeq.Append(tform.DOScale(Vector3.one * 0.1f, 0.7f).SetRelative().SetEase(Ease.InSine));
        mSeq.Append(tform.DOScale(-Vector3.one * 0.1f, 0.7f).SetRelative().SetEase(Ease.OutSine));
        mSeq.OnComplete(delegate () {
            if (callBack != null)
                callBack();
        });
    }

    /// <summary>
    /// The current position is the landing spot: the object jumps offset units along world X, then
    /// slides back, so from (2,0,0) with offset 10 it starts at (12,0,0). A non-zero vecpos instead
    /// ends at the original plus vecpos with a linear ease, e.g. (2,1,0) for vecpos (0,1,0).
    /// </summary>
    protected virtual void Movein(GameObject go, float tweentime = enterTime, float offset = 10, Vector3 vecpos = default(Vector3))
    {
        Vector3 moveinpos = go.transform.position;
        Debug.Log("========moveinpos=======   " + moveinpos);
        go.transform.position = new Vector3(moveinpos.x + offset, moveinpos.y, moveinpos.z);
        go.SetActive(true);
        disableDrag(go);
        disableTouch(go);
        Sequence mSeq = DOTween.Sequence();
        if (vecpos == default(Vector3))
        {
            mSeq.Append(go.transform.DOMoveX(moveinpos.x, tweentime).SetEase(Ease.InOutBack));
        }
        else
        {
            mSeq.Append(go.transform.DOMove(moveinpos + vecpos, tweentime).SetEase(Ease.Linear));
        }
        // Drag and touch are switched on after every Movein, whatever their state was before.
        mSeq.AppendCallback(delegate () {
            enableDrag(go);
            enableTouch(go);
            if (_moveinEndAction != null)
                _moveinEndAction();

        });
    }

    /// <summary>
    /// Unlike Movein, offset is the absolute world X reached, 10 by default; the object is then
    /// deactivated, destroyed if asked, and _moveoutEndAction runs.
    /// </summary>
    protected virtual void Moveout(GameObject go, float tweentime = exitTime, bool isdestroy = false, float offset = exitPositionX)
    {
        disableDrag(go);
        disableTouch(go);

        Sequence mSeq = DOTween.Sequence();
        mSeq.Append(go.transform.DOMoveX(offset, tweentime).SetEase(Ease.InOutBack));
        mSeq.AppendCallback(delegate () {
            go.SetActive(false);
            if (isdestroy)
                Destroy(go);
            if (_moveoutEndAction != null)
                _moveoutEndAction();

        });
    }

    protected virtual void OnBeginDragActionFood(MySpriteDrag spriteDrag)
    {
        // The root must have a SpriteRenderer; the loop covers the children and the root again, so
        // the whole dragged stack draws on the Front layer.
        spriteDrag.GetComponent<SpriteRenderer>().sortingLayerName = frontsortingLayerName;
        SpriteRenderer[] childrenSr = spriteDrag.GetComponentsInChildren<SpriteRenderer>();
        foreach (var sr in childrenSr)
        {
            sr.sortingLayerName = frontsortingLayerName;
        }
		GuideManager.Instance.RemoveAllGuides ();
    }

    protected virtual void OnEndDragActionFood(MySpriteDrag spriteDrag)
    {

    }

    /// <summary>
    /// Counterpart of OnBeginDragActionFood, putting the sprite and its children back on the Item
    /// layer.
    /// </summary>
    protected virtual void OnTweenBackActionFood(MySpriteDrag spriteDrag)
    {
        spriteDrag.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
        SpriteRenderer[] childrenSr = spriteDrag.GetComponentsInChildren<SpriteRenderer>();
        foreach (var sr in childrenSr)
        {
            sr.sortingLayerName = itemsortingLayerName;
        }
    }

    /// <summary>
    /// The default end of a step only asks for the next button; subclasses override it to do more.
    /// </summary>
    protected virtual void StepEnd()
    {
        showNextButton();
    }

    protected virtual void ShadowFade(GameObject go, bool isFade = true)
    {
        if (isFade)
        {
            // Killing running fades and snapping alpha to 1 here (or 0 below) makes every fade
            // cover the full range over 0.3s, even after an earlier fade was cut off midway.
            go.transform.GetComponent<SpriteRenderer>().DOKill();
            Color oriColor = go.transform.GetComponent<SpriteRenderer>().color;
            go.transform.GetComponent<SpriteRenderer>().color = new Color(oriColor.r, oriColor.g, oriColor.b, 1);
            go.transform.GetComponent<SpriteRenderer>().DOFade(0, 0.3f);
        }
        else
        {
            go.transform.GetComponent<SpriteRenderer>().DOKill();
            Color oriColor = go.transform.GetComponent<SpriteRenderer>().color;
            go.transform.GetComponent<SpriteRenderer>().color = new Color(oriColor.r, oriColor.g, oriColor.b, 0);
            go.transform.GetComponent<SpriteRenderer>().DOFade(1, 0.3f);
        }
    }
    /// <summary>
    /// Must be started with StartCoroutine; a null action just waits.
    /// </summary>
    protected IEnumerator delayCallFunction(float delay, System.Action action)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
            action();

    }

    /// <summary>
    /// Looks up Progress/Star plus the index under this step, e.g. 2 gives Progress/Star2, which
    /// must exist.
    /// </summary>
    protected void showProgressStar(int pIndex)
    {
        transform.Find("Progress/Star" + pIndex).gameObject.SetActive(true);
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect);
    }
}
