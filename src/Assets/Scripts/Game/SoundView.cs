/*
 * Base view that plays the shared popup sound on open and close and the button sound on click;
 * Start is virtual so subclasses can override it.
 */
using UnityEngine;

public class SoundView : MonoBehaviour {

	// Use this for initialization
	virtual protected void Start () {
	
	}



    protected void onOpen()
    {
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_popup, 1f, 0f);
    }
        
    protected void onClose()
    {
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_popup, 1f, 0f);
    }

    protected void onClick()
    {
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1f, 0f);
    }

}
