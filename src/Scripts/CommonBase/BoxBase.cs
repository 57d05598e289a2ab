/*
 * Oven controller. At Start it wires its OvenPanel frame to the "time", "temperature" and "fire"
 * child effects. It animates the door open or closed and runs a timed bake. The door either flips
 * through frames via the door's AnimationHelp or slides on the x axis with DOTween, and either way
 * reports its new state through onDoorState. OvenPanel's frame completion is forwarded as
 * onFrameOK and the end of a bake as onBakeOK. A click toggles the door from the stored m_doorOpen
 * state and turns oven touch off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BoxBase : MonoBehaviour {

	public delegate void VoidDelegate();
	public delegate void VoidDelegateDoor(bool open);

	public GameObject m_body;
    public GameObject m_door;
	public GameObject m_frame;


	public GameObject m_effectTime;
	public GameObject m_effectTemperature;
	public GameObject m_effectFire;
    public GameObject closeDoorPos;
    public GameObject openDoorPos;

	public VoidDelegate onFrameOK;
	public VoidDelegate onBakeOK;
	public VoidDelegateDoor onDoorState;

	protected string m_ovendoorPath = "tool/oven/oven";
	protected string m_ovenStartPath = "tool/oven/oven1.png";
	protected string m_ovenFinishPath = "tool/oven/oven2.png";

	/// <summary>
	/// Starts as open, so the first OnOvenClick calls OpenDoor(false) and closes the door.
	/// </summary>
	bool m_doorOpen = true;

	protected virtual void Start() {

		// The child lookups and the hand-off to OvenPanel happen only when the frame has an
		// OvenPanel; any child found replaces the inspector value.
		if (m_frame && m_frame.GetComponent<OvenPanel>()) {
			m_frame.GetComponent<OvenPanel>().onFrameOK = () =>{
				if(onFrameOK != null)
				{
					onFrameOK();
				}
			};
			if (transform.Find("time")) {
				m_effectTime = transform.Find("time").gameObject;
			}
			if (transform.Find("temperature")) {
				m_effectTemperature = transform.Find("temperature").gameObject;
			}
			if (transform.Find("fire")) {
				m_effectFire = transform.Find("fire").gameObject;
				if (m_effectFire.GetComponent<SpriteRenderer>()) {
					// The fire starts fully transparent so DoBake can fade it in from zero.
					m_effectFire.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
				}
			}
			if (m_effectTime) {
				m_frame.GetComponent<OvenPanel>().timePointinOven = m_effectTime;
			}
			if (m_effectTemperature) {
				m_frame.GetComponent<OvenPanel>().tempPointinOven = m_effectTemperature;
			}
		}

		SetOvenTouchEnable(false);

	}

	void Update() {

	}

	public void ShowFrame(bool show = true) {
		if (m_frame.GetComponent<OvenPanel>()) {
			m_frame.GetComponent<OvenPanel>().ShowFrame(show);
		}
	}
	
	/**
	 * 门动画
	 * type = 1 用动画
	 * type = 2 用动画
	 **/  
	public virtual void OpenDoor(bool open=true,int type=1) {
		if (type == 1) {
			m_doorOpen = open;
			Debug.Log("======set door state ==="+open);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_open_and_close_door);
			AnimationHelp anim_help = m_door.GetComponent<AnimationHelp>();
			if (open) {
				anim_help.SetAnimationList(m_ovendoorPath, 1, 3);
				anim_help.PlayAnimation();
			} else {
				// While closing, the door is drawn on the "Front" layer at order 100 so it covers
				// the contents; once an opening animation ends, it moves back to "Item" order 3.
				m_door.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Front";
				m_door.GetComponentInChildren<SpriteRenderer>().sortingOrder = 100;
				anim_help.SetAnimationList(m_ovendoorPath, 3, 1, true);
				anim_help.PlayAnimation();
			}
			// Assigning this after PlayAnimation still works: changeImage waits m_duration before
			// its first frame, so the callback is set before any finish check.
			anim_help.finishCallback = () => {
				if (open) {
					m_door.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Item";
					m_door.GetComponentInChildren<SpriteRenderer>().sortingOrder = 3;
				}
				if (onDoorState != null) {
					onDoorState(open);
				}
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_great);
			};
		}
		if (type == 2) {
			m_doorOpen = open;
			Debug.Log("======set door state ==="+open);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_open_and_close_door);
			if (open) {
                // Without openDoorPos the door slides to world x = 0; each slide takes one second.
                Vector3 newPos = Vector3.zero;
                if(openDoorPos)
                {
                    newPos = openDoorPos.transform.position;
                }
				m_door.transform.DOMoveX(newPos.x, 1, false).OnComplete(()=> {
					m_door.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Item";
					m_door.GetComponentInChildren<SpriteRenderer>().sortingOrder = 3;
					if (onDoorState != null) {
						onDoorState(open);
					}
				});
			} else {
                Vector3 newPos = Vector3.zero;
                if(closeDoorPos)
                {
                    newPos = closeDoorPos.transform.position;
                }
				m_door.GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Front";
				m_door.GetComponentInChildren<SpriteRenderer>().sortingOrder = 100;
				m_door.transform.DOMoveX(newPos.x, 1, false).OnComplete(()=> {
					if (onDoorState != null) {
						onDoorState(open);
					}
				});
			}
		}

	}

	public virtual void DoBake (float dt)
	{
		AudioManager.Instance.PlayMusic(SoundConfig.Sound_freezer_running);
		m_frame.GetComponent<OvenPanel>().DoBakeAnimation (dt);
		Sequence seq = DOTween.Sequence();
		Sequence fireSeq = DOTween.Sequence ();
		if (m_effectFire && m_effectFire.GetComponent<SpriteRenderer>()) {
			m_effectFire.SetActive (true);
			// Fades alpha to 1 in one second, then yoyos with infinite loops until the end
			// callback kills it.
			fireSeq.Append (m_effectFire.GetComponent<SpriteRenderer>().DOFade(1,1)).SetLoops(-1,LoopType.Yoyo);
		}
		// After dt seconds the running sound stops, a ding plays and onBakeOK fires; with dt = 5
		// the fire pulses for five seconds.
		seq.AppendInterval(dt);
		seq.AppendCallback (() => {
			AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_freezer_running);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_ding);
			if (m_effectFire && m_effectFire.GetComponent<SpriteRenderer>()) {
				fireSeq.Kill (false);
				m_effectFire.SetActive (false);
			}
			if(onBakeOK !=null)
			{
				onBakeOK();
			}
		});
	}

	public void OnOvenClick ()
	{
		// Touch stays off after the click; this class does not turn it back on.
		SetOvenTouchEnable(false);
		OpenDoor (!m_doorOpen,1);
	}

	public void SetOvenTouchEnable (bool enable = true)
	{
		if (gameObject.GetComponentInChildren<SpriteTouch> ()) {
			gameObject.GetComponentInChildren<SpriteTouch> ().enabled = enable;
		}
	}
}
