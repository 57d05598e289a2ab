/*
 * Shows a popup listing the ingredients a level needs and ticks each one off as the player picks
 * it. CreateMenu instantiates the prefab, which is loaded once and cached, under the root
 * "/Canvas" object. The caller then passes the level's names to Init, which shows only the
 * children of ingredientsGroup whose GameObject names match and orders them as given. MakeFinish
 * and ResetFinish show or hide the "right" tick of an entry that Init registered. The close button
 * hides the popup through UIEffect.Disappear.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//fine tune ingredients in the menu
public class MenuLayer : MonoBehaviour
{
    /// <summary>
    /// Each value equals its field name and must match a child GameObject name under
    /// ingredientsGroup for Init to find it.
    /// </summary>
    public static string bacon20g = "bacon20g";
    public static string blackpepper5g = "blackpepper5g";
    public static string butter20g = "butter20g";
    public static string butter30g = "butter30g";
    public static string butter40g = "butter40g";
    public static string butter50g = "butter50g";
    public static string candies50g = "candies50g";
    public static string chocolate30g = "chocolate30g";
    public static string cornmeal500g = "cornmeal500g";
    public static string eggx2 = "eggx2";
    public static string eggx3 = "eggx3";
    public static string fillings30g = "fillings30g";
    public static string flour300g = "flour300g";
    public static string fruits50g = "fruits50g";
    public static string grambutter100g = "grambutter100g";
    public static string jam50g = "jam50g";
    public static string marshmallow30g = "marshmallow30g";
    public static string meats50g = "meats50g";
    public static string milk300ml = "milk300ml";
    public static string milk400ml = "milk400ml";
    public static string oliveoil30ml = "oliveoil30ml";
    public static string salt5g = "salt5g";
    public static string salt10g = "salt10g";
    public static string sprincles20g = "sprincles20g";
    public static string sugar10g = "sugar10g";
    public static string sugar20g = "sugar20g";
    public static string syrup10g = "syrup10g";
    public static string veggies50g = "veggies50g";
    public static string water300ml = "water300ml";
    public static string water500ml = "water500ml";
    public static string yeast10g = "yeast10g";
    public static string veggiesmeats50g = "veggiesmeats50g";

    public Image bg;
    public Image btnClose;
    public Image root;
    public GameObject ingredientsGroup;
    /// <summary>
    /// Static, so every MenuLayer shares the one loaded prefab.
    /// </summary>
    private static RectTransform m_layer;

    /// <summary>
    /// Filled only by Init. MakeFinish and ResetFinish look names up here, so a name that Init
    /// never matched always returns false.
    /// </summary>
    private Dictionary<string, GameObject> ingredientDict = new Dictionary<string, GameObject>();

    private bool btnClickEnable = true;

	public static RectTransform MenuPopup
	{
		get
		{
			// If Resources.Load finds nothing, the field stays null and the load is tried again on
			// the next read.
			if (m_layer == null)
			{
				m_layer = Resources.Load<RectTransform>("Prefab/MenuLayer");
			}
			return m_layer;
		}
	}

    protected void Start()
    {
        btnClose.gameObject.SetActive(true);
        MyEventTriggerListener.Get(btnClose.gameObject).OnClick += OnClickClose;
    }

    //starting up the menu with list of ingredient names
	public void Init(List<string> nameList)
	{
        // First pass hides every entry and its tick. Each child must have a child named "right",
        // or Find returns null and the call throws.
        foreach (Transform child in this.ingredientsGroup.transform)
        {
            child.gameObject.SetActive(false);
            child.Find("right").gameObject.SetActive(false);
        }

        // For each name, the first child with the same name is registered, shown and moved to
        // sibling index i. Example: ["milk300ml","eggx2"] puts the milk entry at index 0 and the
        // egg entry at index 1. A repeated name is skipped by the ContainsKey test.
        for(int i = 0; i < nameList.Count; i++)
        {
            foreach (Transform child in this.ingredientsGroup.transform)
            {
                if(nameList[i] == child.gameObject.name && !ingredientDict.ContainsKey(nameList[i]))
                {
                    ingredientDict.Add(nameList[i], child.gameObject);
                    child.gameObject.SetActive(true);
                    child.Find("right").gameObject.SetActive(false);
                    child.SetSiblingIndex(i); //setting the current ingredients order in units for each level
                    Debug.Log("初始化了这个项目：" + child.gameObject.name);
                    break;
                }
            }
        }
	}

    //change finish state of the ingredients in the menu when players pick correct ingredients
	public bool MakeFinish(string ingredientName)
	{
        // The true or false result tells the caller whether the picked ingredient belongs to this
        // level. On a match it also sends "EVENT_JUMP_MENU_BTN" and plays the magic sound.
        GameObject item = null;
        this.ingredientDict.TryGetValue(ingredientName, out item);

        // Unity's implicit bool on the GameObject is false both for a missing key (null) and for a
        // destroyed object.
        if(item)
        {
            item.transform.Find("right").gameObject.SetActive(true);

            Messenger.DispatchEvent("EVENT_JUMP_MENU_BTN");

            AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_magic_effect, 1f, 0f);

            return true;
        }
        else
        {
            return false;
        }
	}
    
    //unfinishing ingredient when they don't match
	public bool ResetFinish(string ingredientName)
	{
		GameObject item = null;
		this.ingredientDict.TryGetValue(ingredientName, out item);

		if (item)
		{
            item.transform.Find("right").gameObject.SetActive(false);

			return true;
		}
		else
		{
			return false;
		}
	}

    /// <summary>
    /// Goes straight to the UIEffect disappearance, without the popup sound that Close plays.
    /// </summary>
    public void OnClickClose(GameObject go, PointerEventData eventData)
    {	
        this.gameObject.GetComponent<UIEffect>().Disappear();
	}

    private void Close()
    {
        btnClickEnable = false;

        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_popup, 0.5f, 0f);

        this.gameObject.GetComponent<UIEffect>().Disappear();
    }

    /// <summary>
    /// Returns null when the prefab cannot be loaded. The scene must contain a root object named
    /// "Canvas". SetParent with false keeps local values, and the following lines then reset scale
    /// and position so the menu is centred at unit size.
    /// </summary>
    public static MenuLayer CreateMenu()
	{
		RectTransform tipPrefab = MenuLayer.MenuPopup;

		if (tipPrefab)
		{
			RectTransform result = GameObject.Instantiate<RectTransform>(tipPrefab);
			result.SetParent(GameObject.Find("/Canvas").transform, false);
			result.localScale = Vector3.one;
			result.localPosition = Vector3.zero;

			return result.GetComponent<MenuLayer>();
		}

		return null;
	}
}
