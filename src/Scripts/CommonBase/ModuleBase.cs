/*
 * Base behaviour for a game module. It shows the screen lock image only when a LockIcon sits under
 * it, plays the module's background music while enabled and stops all audio when disabled.
 * Subclasses get helpers to show only the first of their named steps, broadcast home and menu
 * button events through Messenger, and hand objects to the RewardManager on referenceCanvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ModuleBase : MonoBehaviour
{
    public GameObject referenceCanvas;
    public GameObject ScreenLock;
    public MenuLayer menuLayer;
    public AudioClip bgMusic;
    private Dictionary<string, int> shopSort = new Dictionary<string, int> {
        { "ClassicIceCream", 1 },
        { "MacaronIceCreamSandwich", 2 },
        { "RoseIceCream", 3 },
        { "UnicornSundaeIceCream", 4 },
    };
    protected GameObject shopLock;


    protected virtual void Start()
    {
		// GetComponentInChildren also checks ScreenLock itself, so the image is shown when the
		// lock or any active descendant carries a LockIcon, and hidden otherwise.
		if (ScreenLock && ScreenLock.GetComponentInChildren<LockIcon> ())
		{
			ScreenLock.GetComponent<Image>().enabled = true;
		}
		else if (ScreenLock) {
			ScreenLock.GetComponent<Image>().enabled = false;
		}
        Debug.Log("==========启动屏幕锁！！！！！==========");


        
    }


    void Update()
    {
        
    }

    protected virtual void OnEnable()
    {
        if (bgMusic)
        {
            AudioManager.Instance.PlayBgMusic(bgMusic);
        }
    }

    protected virtual void OnDisable()
    {
        AudioManager.Instance.StopAll();
    }

    void OnBtnClick(GameObject btnObj)
    {
        Debug.Log("OnBtnClick: " + btnObj);
        // shopLock must be assigned before a click reaches here, since it is used without a check.
        shopLock.SetActive(false);
    }

    protected void InitSteps(string[] stepNames)
    {
        // Every named step found under Steps is turned off and missing names are skipped, then the
        // first name is turned on; for {"A","B"} only Steps/A ends active. stepNames must be
        // non-empty and its first entry must exist.
        for (int i = 0; i < stepNames.Length; i++)
        {
            Transform step = transform.Find("Steps/" + stepNames[i]);
            if (step != null)
            {
                step.gameObject.SetActive(false);
                Debug.Log("stepName================" + step.name);
            }
        }
        transform.Find("Steps/" + stepNames[0]).gameObject.SetActive(true);

        Debug.Log("step0Name================" + transform.Find("Steps/" + stepNames[0]).gameObject);
    }

    protected void showHomeButton()
    {
        Messenger.DispatchEvent("EVENT_SHOW_HOME_BTN");
    }

    protected void hideHomeButton()
    {
        Messenger.DispatchEvent("EVENT_HIDE_HOME_BTN");
    }

    protected void showMenuButton()
    {
        Messenger.DispatchEvent("EVENT_SHOW_MENU_BTN");
    }

    protected void hideMenuButton()
    {
        Messenger.DispatchEvent("EVENT_HIDE_MENU_BTN");
    }

    protected void ShowMiniStore()
    {
        RewardManager rm = referenceCanvas.GetComponent<RewardManager>();
        if (rm != null)
        {
            // The request result is only logged; nothing here depends on it.
            bool check = rm.Requeset(ScreenLock);
            Debug.Log("======request===" + check);
           
        }
    }

    public void CheckLocked(GameObject go) 
    {
        RewardManager rm = referenceCanvas.GetComponent<RewardManager>();
        if (rm != null)
        {
            bool check = rm.Requeset(go.gameObject);
            Debug.Log("======request===" + check);
           
        }
    }

    protected void UnLockStart()
    {
        string currStepName = "Start";
        string nextStepName = "0";
        // StepStart and Step0 must both be direct children of this module, or the calls below fail
        // on null.
        Transform currstep = this.transform.Find("Step" + currStepName);
        Transform nextStep = this.transform.Find("Step" + nextStepName);
        currstep.gameObject.SetActive(false);
        nextStep.gameObject.SetActive(true);
    }
}
