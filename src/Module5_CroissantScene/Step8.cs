/*
 * Runs the rolling step, where the object named Stick is dragged onto the dough and kept there for
 * 16 seconds of accumulated time. Start sets the background, wires the drag callbacks, slides the
 * stick in, and subscribes to the dough's hover event and the stick's hover-out event. Update
 * drives RollProgress, which accumulates time and pulses the dough's scale while rolling. RollMix
 * swaps the dough sprite at every 0.14 of progress and ends the step when progress is full; the
 * next button goes to step 9.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


namespace Module5_CroissantScene
{
	public class Step8 : StepBase
	{
		public GameObject bg;
		public GameObject stick;
		public GameObject dough;

		/// <summary>
		/// Same scheme as the mixing step: m_isRollFinish stops all updates, m_isOnRollMix gates
		/// the timers, and m_isRollTrigger records the first hover.
		/// </summary>
		private bool m_isRollFinish;
		private bool m_isOnRollMix;
		private bool m_isRollTrigger;
		private bool m_isRollStep0;
		private bool m_isRollStep1;
		private bool m_isRollStep2;
		private bool m_isRollStep3;
		private bool m_isRollStep4;
		private bool m_isRollStep5;
		private bool m_isRollStep6;
		private bool m_isRollStep7;
		private float m_RollProcess;
		private float m_RollTimer;
		private float m_rollPicTimer;

		//Roll进度加载条的时间
		private float m_RollTotalTime = 16;
		private float m_rollPicTotalTime = 0.3f;

		void Start()
		{
			if (bg)
			{
				bg.GetComponent<DynamicAsset> ().url="bg_display/bg3.png";
			}
			// The drag callbacks, guide and slide-in are only set up when the stick has a
			// MySpriteDrag.
			if (stick && stick.GetComponent<MySpriteDrag> ())
			{
				stick.GetComponent<MySpriteDrag> ().OnBeginDragAction += OnBeginDragActionFood;
				stick.GetComponent<MySpriteDrag> ().OnEndDragAction += OnEndDragActionFood;
				stick.GetComponent<MySpriteDrag> ().OnTweenBackAction += OnTweenBackActionFood;
				stick.GetComponent<MixLogic> ().OnHoverOutEvent += OnDoughHoverOut;
				_moveinEndAction = () => {
					GuideManager.Instance.ShowGuideMove (stick.transform.position, dough.transform.position, true);
				};
				Movein (stick,0.8f,10);
				AudioManager.Instance.PlaySoundEffect (SoundConfig.Sound_rolling_pin_fall);
			}
			if (dough)
			{
				dough.GetComponent<MixLogic> ().OnHoverEvent += OnDoughHover;
			}
			_nextButtonClick += nextButtonClick;

		}
		void Update()
		{
			RollProgress ();
		}
		#region DRAG_EVENT_FUNCTIONS
		protected override void OnEndDragActionFood(MySpriteDrag spriteDrag)
		{
			base.OnEndDragActionFood (spriteDrag);
			string objName = spriteDrag.gameObject.name;
			switch (objName)
			{
			case "Stick":
				m_isOnRollMix = false;
				AudioManager.Instance.StopMusicByPath (SoundConfig.Sound_rolling_pin);
				break;
			default:
				break;
			}
		}
		#endregion
		#region STEP_FUNCTIONS

		private void RollProgress()
		{
			if (m_isRollFinish)
				return;
			if (m_isOnRollMix)
			{
				// Progress is the timer divided by 16, capped at 1.
				m_RollProcess = m_RollTimer / m_RollTotalTime >= 1 ? 1 : m_RollTimer / m_RollTotalTime;
				if (m_rollPicTimer >= m_rollPicTotalTime)
				{
					m_rollPicTimer = 0;
					if (dough != null)
					{
						// Every 0.3 s the dough toggles between scale 1 and 1.1, judged by its x
						// scale alone.
						if (dough.transform.localScale.x <= 1f)
						{
							dough.transform.localScale = Vector3.one * 1.1f;
						}
						else
						{
							dough.transform.localScale = Vector3.one;
						}
					}
				}
				m_rollPicTimer += Time.deltaTime;
				m_RollTimer += Time.deltaTime;
			}
		}

		private void OnDoughHover(GameObject go)
		{
			switch (go.name)
			{
			case "Stick":
				RollMix ();
				break;
			default:
				break;
			}
		}
		private void OnDoughHoverOut(GameObject go)
		{
			switch (go.name)
			{
			case "Stick":
				StickHoverOut ();
				break;
			default:
				break;
			}
		}
		private void StickHoverOut()
		{
			m_isOnRollMix = false;
			AudioManager.Instance.StopMusicByPath (SoundConfig.Sound_rolling_pin);
		}
		private void RollMix()
		{
			if (m_isRollFinish)
				return;
			DG.Tweening.Sequence tempSequence = DOTween.Sequence ();
			// The first hover only raises the stick to sorting order 200 and sets the trigger. If
			// the stick is missing or lacks MySpriteDrag, the flag stays unset and later hovers
			// take this branch again.
			if (!m_isRollTrigger)
			{
				if (stick != null && stick.GetComponent<MySpriteDrag> ())
				{
					stick.GetComponent<SpriteRenderer> ().sortingOrder = 200;
					m_isRollTrigger = true;
				}
			}
			else
			{
				AudioManager.Instance.PlayMusic (SoundConfig.Sound_rolling_pin, 1, true);
				// Full progress parents a Finish particle effect to the dough on the UI layer,
				// shows the last sprite and resets the pulsed scale before StepEnd.
				if (m_RollProcess >= 1)
				{
					m_isRollFinish = true;
					AudioManager.Instance.StopMusicByPath (SoundConfig.Sound_rolling_pin);
					AudioManager.Instance.PlaySoundEffect (SoundConfig.Sound_ding);
					GameObject particle = GameObject.Instantiate (Resources.Load ("Prefab/Finish")) as GameObject;
					particle.transform.SetParent (dough.transform);
					particle.GetComponent<Particle2DSystem> ().sortingLayerName = "UI";
					particle.GetComponent<Particle2DSystem> ().sortingOrder = 100;
					particle.GetComponent<Particle2DSystem> ().Play ();
					particle.GetComponent<Particle2DSystem> ().transform.localPosition = new Vector3 (0,0,0);
					string ResourceName = "5Chocolate_Croissant_cut/9-10/flour_snowy7.png";
					dough.GetComponent<DynamicAsset> ().url = ResourceName;
					dough.transform.localScale = Vector3.one;

					m_isRollStep7 = true;
					StepEnd ();
					return;
				}
				if (m_RollProcess >= 0.84f && !m_isRollStep6)
				{
					string ResourceName = "5Chocolate_Croissant_cut/9-10/flour_snowy6.png";
					dough.GetComponent<DynamicAsset> ().url = ResourceName;
					m_isRollStep6 = true;
				}
				if (m_RollProcess >= 0.7f && !m_isRollStep5)
				{
					string ResourceName = "5Chocolate_Croissant_cut/9-10/flour_snowy5.png";
					dough.GetComponent<DynamicAsset> ().url = ResourceName;
					m_isRollStep5 = true;
				}
				if (m_RollProcess >= 0.56f && !m_isRollStep4)
				{
					// At 0.56 the stick turns 90 degrees about z, and
					// MySpriteDrag.dragChangeRotate is set to 90.
					stick.transform.Rotate (new Vector3 (0, 0, 1), 90);
					stick.GetComponent<MySpriteDrag> ().dragChangeRotate =90;
					string ResourceName = "5Chocolate_Croissant_cut/9-10/flour_snowy4.png";
					dough.GetComponent<DynamicAsset> ().url = ResourceName;
					m_isRollStep4 = true;
				}
				if (m_RollProcess >= 0.42f && !m_isRollStep3)
				{
					string ResourceName = "5Chocolate_Croissant_cut/9-10/flour_snowy3.png";
					dough.GetComponent<DynamicAsset> ().url = ResourceName;
					m_isRollStep3 = true;
				}
				if (m_RollProcess >= 0.28f && !m_isRollStep2)
				{
					string ResourceName = "5Chocolate_Croissant_cut/9-10/flour_snowy2.png";
					dough.GetComponent<DynamicAsset> ().url = ResourceName;
					m_isRollStep2 = true;
				}
				if (m_RollProcess >= 0.14f && !m_isRollStep1)
				{
					string ResourceName = "5Chocolate_Croissant_cut/9-10/flour_snowy1.png";
					dough.GetComponent<DynamicAsset> ().url = ResourceName;
					m_isRollStep1 = true;
				}
				// Stages are tested from highest to lowest, each once thanks to its flag, so the 0
				// stage fires on the first rolling hover.
				if (m_RollProcess >= 0f && !m_isRollStep0)
				{
					string ResourceName = "5Chocolate_Croissant_cut/9-10/flour_snowy0.png";
					dough.GetComponent<DynamicAsset> ().url = ResourceName;
					m_isRollStep0 = true;
				}
				m_isOnRollMix = true;
			}
		}
		/// <summary>
		/// Disables dragging and slides the stick to x = 10; the base StepEnd runs in the
		/// completion callback, after the stick is destroyed.
		/// </summary>
		protected override void StepEnd()
		{
			if (stick != null)
			{
				stick.GetComponent<MySpriteDrag> ().enabled = false;
				stick.transform.DOMoveX (10, 0.8f).SetEase (DG.Tweening.Ease.InOutBack).OnComplete (()=>
					{
						Destroy(stick);
						base.StepEnd();
					});
			}
		}

		void nextButtonClick()
		{
			goStep (9);
		}
		#endregion
	}
}
