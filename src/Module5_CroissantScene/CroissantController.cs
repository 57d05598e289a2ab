/*
 * Sets up the chocolate croissant module. It registers the module with ModuleManager, hands the
 * ordered step names to the base class, fills the menu with the ingredient list built in the
 * constructor, and starts a looping drift of the background light. While enabled it listens for
 * the menu button and for unlock messages; the food, all and croissant unlock messages hide the
 * screen lock image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

	public class CroissantController : ModuleBase {

		/// <summary>
		/// Step objects that the base class sets up through InitSteps, in this order.
		/// </summary>
		string[] stepNames = new string[] {
			"Step0",
			"Step1",
			"Step2",
			"Step3",
			"Step4",
			"Step6",
			"Step7",
			"Step8",
			"Step9",
			"Step10",
			"Step11",
			"Step12",
			"Step13",
			"Step14",
			"Step15",
			"Step16",
			"Step17",
		}; 

	public GameObject bglight;
	public static float animateInDuration = 1f;
	public static float animateOutDuration = 1f;
	public string FriedEggName;
	private List<string> ingredientsList;


	/// <summary>
	/// Builds the ingredient keys in the constructor so the list already exists when Start passes
	/// it to menuLayer.Init.
	/// </summary>
	public CroissantController(){
		List<string> ingre = new List<string>();
		ingre.Add(MenuLayer.salt10g);
		ingre.Add(MenuLayer.sugar20g);
		ingre.Add(MenuLayer.yeast10g);
		ingre.Add(MenuLayer.flour300g);
		ingre.Add(MenuLayer.grambutter100g);
		ingre.Add(MenuLayer.milk300ml);
		ingre.Add(MenuLayer.fillings30g);
		ingre.Add(MenuLayer.jam50g);
		ingredientsList = ingre;

	}
		override protected void Start () {
		GameData.instance.isShowAd = true;
		ModuleManager.Instance.EnterModule("food1.0_core_chocolatecroissant",false);
		base.Start ();

		InitSteps (stepNames);
		AudioManager.Instance.StopAll (false);
		if(bglight)
		{
			// Moves the light 1 unit left over 5 s and back again, repeating forever (-1 loops,
			// Yoyo).
			bglight.transform.DOMoveX(bglight.transform.position.x - 1f, 5).SetLoops(-1, LoopType.Yoyo);
		}

		if(menuLayer)
		{
			// Activating the menu once lets Unity run its Awake before Init. It then stays hidden
			// until the menu button shows it.
			menuLayer.gameObject.SetActive(true);
			menuLayer.gameObject.SetActive(false);
			menuLayer.Init(ingredientsList);
			menuLayer.GetComponent<UIEffect>().Restart();
		}

		showHomeButton ();
		showMenuButton ();
		ShowMiniStore();
	}

	protected override void OnEnable()
	{
		base.OnEnable ();
		Messenger.AddListener("EVENT_CLICK_MENU_BTN", onMenuButtonClick);
		Messenger.AddListener<int> ("event_unlock_decoration", UnlockDecoration);
		Messenger.AddListener<int> ("event_unlock_food", UnlockFood);
		Messenger.AddListener<int> ("event_unlock_all", UnlockAll);
		Messenger.AddListener<int> ("event_unlock_croissant", UnlockScene);
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		Messenger.RemoveListener("EVENT_CLICK_MENU_BTN", onMenuButtonClick);
		Messenger.RemoveListener<int> ("event_unlock_decoration", UnlockDecoration);
		Messenger.RemoveListener<int> ("event_unlock_food", UnlockFood);
		Messenger.RemoveListener<int> ("event_unlock_all", UnlockAll);
		Messenger.RemoveListener<int> ("event_unlock_croissant", UnlockScene);
	}
	
	void Update () {
	}

	void onMenuButtonClick()
	{
		if(menuLayer)
		{
			menuLayer.gameObject.SetActive(true);
			menuLayer.GetComponent<UIEffect>().Show();
		}
	}



	/// <summary>
	/// The type argument is ignored; this message only disables the lock image.
	/// </summary>
	void UnlockFood(int type)
	{
		if(ScreenLock)
		{
			ScreenLock.GetComponent<Image>().enabled = false;
		}
	}

	void UnlockAll(int type)
	{
		if(ScreenLock)
		{
			ScreenLock.GetComponent<Image>().enabled = false;
		}
	}

	void UnlockDecoration(int type)
	{

	}

	void UnlockScene(int type)
	{
		if(ScreenLock)
		{
			ScreenLock.GetComponent<Image>().enabled = false;
		}
	}
}
