/*
 * Plays an intro in which ingredients enter one at a time, orbit a center item, and are followed
 * by the start button. Start computes the orbit radius and the delay between entries and gives
 * each ingredient its own start angle. Enter plays a voice line and starts the IngredientEnter
 * chain, where each link slides one ingredient into place and starts the next after m_interval.
 * Update flickers the bling object until the start button is clicked, which moves to step 1.
 */
using System;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class Step0 : StepBase {
	
	public CanvasScaler canvas;
	public GameObject spotLight;
	public List<GameObject> ingredientsList;
	public GameObject centerItem;
	public GameObject bg;
	public GameObject itemlight;
	public GameObject bling;
	public int SoundSelect;

    private const float pi = 3.141592f;
	private bool m_isFlickr;
	private float m_FlickrTimer = 0;
	private float m_FlickrTotalTime = 0.2f;

	private float m_interval = 1f;
	public float angleVelocity = 0.2f;
	private Vector3 m_center = Vector3.zero;
	private float m_radius = 2.3f;

	// Use this for initialization
	void Start () {

		if(spotLight)
		{
			spotLight.SetActive(false);
		}

		if(centerItem)
		{
			m_center = centerItem.transform.position;
		}

		// Scales the radius by the canvas scale; a scale of 0.01, for example, keeps it at 2.3.
		m_radius *= canvas.transform.localScale.x*100f;
		if(ingredientsList.Count>0)
		{
			// Divides the angular spacing between ingredients by angleVelocity. With 4 ingredients
			// and 0.2 this gives (6.283/4)/0.2 ≈ 7.85 s.
			m_interval = pi*2/ingredientsList.Count/angleVelocity;
		}

		for(int i = 0;i<ingredientsList.Count;i++)
		{
			// Ingredient i starts at 2π minus i spacings; with 4 items the angles are 2π, 3π/2, π
			// and π/2.
			ingredientsList[i].GetComponent<EnterRotation>().Init(2*pi - (2*pi/ingredientsList.Count)*(i), angleVelocity, m_center, m_radius);
			// Parks every ingredient at x = 10 until its entry tween moves it.
			ingredientsList[i].transform.position = new Vector3(10,0,0);
		}


		if(bg)
		{
			bg.transform.DORotate(new Vector3(0,0,-360),5,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
		}

		if(itemlight)
		{
			itemlight.GetComponent<SpriteRenderer>().DOFade(0.5f, 1).SetLoops(-1,LoopType.Yoyo);
		}

		if(bling)
		{
			m_isFlickr = true;
		}
		Debug.Log("beforestep0==================");
		StartCoroutine (Enter());
	}

	void Flickr()
	{
		if(!m_isFlickr)
		{
			return ;
		}

		// Toggles bling each time 0.2 s of frame time has accumulated.
		if(m_FlickrTimer>=m_FlickrTotalTime)
		{
			m_FlickrTimer = 0;
			bling.SetActive(!bling.activeSelf);
		}

		m_FlickrTimer += Time.deltaTime;
	}

	void Update()
	{
		Flickr ();
	}

	protected override void OnEnable()
	{
		base.OnEnable ();
		Messenger.AddListener("EVENT_CLICK_START_BTN", onStartButtonClick);
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		Messenger.RemoveListener("EVENT_CLICK_START_BTN", onStartButtonClick);
	}

	IEnumerator Enter()
	{
		Debug.Log("enterstep0==================");
		yield return new WaitForSeconds (0.5f);

		// Values other than 0 and 1 play no voice line.
		switch(SoundSelect)
		{
			case 0:
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_These_all_we_need,1,0);
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_dont_leave_any_of_them,1,3);
				break;
			case 1:
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_before_we_get_started,1,0);
				break;
		}
		StartCoroutine (IngredientEnter (0));
	}

	IEnumerator IngredientEnter(int index)
	{
		yield return new WaitForEndOfFrame();
		AudioManager.Instance.PlaySoundEffect (SoundConfig.Sound_tool_slide_in_and_out);
		// Each ingredient slides over 1 s to the point that lies radius units right of the center,
		// and EnterRotation takes over once it arrives.
		ingredientsList[index].transform.DOMove(new Vector3(m_center.x + m_radius, m_center.y,m_center.z), 1).OnComplete(()=>{
			ingredientsList[index].GetComponent<EnterRotation>().Play();
		});
		yield return new WaitForSeconds (m_interval);
		Debug.Log("WaitForSeconds (m_interval)========="+m_interval);
		// A null next entry ends the chain early. After the last ingredient, one more interval
		// passes before the start button appears.
		if(index+1<ingredientsList.Count&&ingredientsList[index+1] != null)
		{
			StartCoroutine (IngredientEnter(index+1));
			Debug.Log("index + 1 start========="+(index+1));
		}
		else
		{
			yield return new WaitForSeconds (m_interval);
			showStartButton();
		}
	}

	void onStartButtonClick()
	{
		m_isFlickr = false;
		hideStartButton ();

		goStep(1);
	}
}
