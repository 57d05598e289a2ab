/*
 * Runs the baking stage. Start tweens the oven ware into the oven, and a chain of Oven callbacks
 * sets the order: the door-state change shows the oven frame, confirming the frame starts a bake
 * of m_BakeTotalTime seconds, and the bake-done callback opens the door, slides the ware out under
 * a steam fade and ends the step. While the bake runs, Update advances a local timer on the same
 * total time and swaps the croissant sprite at 25% and 75% progress. The next button moves to step
 * 16.
 */
using DG.Tweening;
using UnityEngine;

namespace Module5_CroissantScene
{
	public class Step15 : StepBase
	{
		public GameObject oven;
		public GameObject ovenWare;
		public GameObject croissant;
		public GameObject filling;

		bool m_isOnBake;
		bool m_isBakeStep0;
		bool m_isBakeStep1;
		bool m_isBakeStep2;
		bool m_isBakeStep3;
		bool m_isBakeFinish;		
		bool m_isPutOvenWare;
		GameObject m_star1;
		GameObject m_star2;
		GameObject m_star3;
		float m_BakeProcess;
		private float m_BakeTimer;
		float m_BakeTotalTime = 15;

		void Start()
		{
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_now_bake_your_food, 1, 0);
			// Called directly rather than from a hover event, so it only acts if the assigned
			// object is named "OvenWare".
			OnOvenHover(ovenWare);
			_nextButtonClick += nextButtonClick;
		}

		void Update()
		{
			BakeProgress();
		}

		void OnOvenHover( GameObject go)
		{
			if (m_isPutOvenWare)
			{
				return;
			}
			if (go.name == "OvenWare")
			{
				m_isPutOvenWare = true;
				Vector3 dis = new Vector3(0, -0.3f, 0);
				Sequence seq = DOTween.Sequence();
				seq.Append(go.transform.DOMove(oven.transform.position+dis, 0.5f));
				seq.Join(go.transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.5f));
				seq.AppendCallback(() =>
				{
					// The door callback is set before OpenDoor is called so it is in place when
					// the Oven reports the door change.
					oven.GetComponent<Oven>().onDoorState = (bool open) =>
					{
						oven.GetComponent<Oven>().onFrameOK = BakeCroissant;
						oven.GetComponent<Oven>().ShowFrame(true);
					};
					oven.GetComponent<Oven>().OpenDoor(false, 2);
				}
				);
			}
		}

		void BakeCroissant()
		{
		    oven.GetComponent<Oven>().onBakeOK = () =>
			{
				oven.GetComponent<Oven>().onDoorState = (bool open) =>
				{
					Vector3 dis = new Vector3(0, -2.5f, 0);
					Sequence seq = DOTween.Sequence();
					seq.AppendInterval(1);
					seq.Append(ovenWare.transform.DOMove(oven.transform.position+dis, 1));
					seq.Join(ovenWare.transform.DOScale(new Vector3(1, 1, 1), 1));
					seq.Append(ovenWare.transform.Find("gas").GetComponent<SpriteRenderer>().DOFade(1, 2));
					seq.Append(ovenWare.transform.Find("gas").GetComponent<SpriteRenderer>().DOFade(0, 2));
					seq.AppendCallback(StepEnd);
				};
				oven.GetComponent<Oven>().OpenDoor(true, 2);
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_it_smells_so_good, 1, 0);
			};
			// Uses the same m_BakeTotalTime as BakeProgress, so the sprite swaps and the Oven's
			// own bake share one duration.
			oven.GetComponent<Oven>().DoBake(m_BakeTotalTime);

			m_isOnBake = true;
		}

		void BakeProgress()
		{
			if (m_isBakeFinish)
			{
				return;
			}
			if (m_isOnBake)
			{
				// Progress is the timer over the total time, capped at 1; for example 4.5 s of 15
				// gives 0.3, which is past the first stage.
				m_BakeProcess = m_BakeTimer / m_BakeTotalTime >= 1 ? 1 : m_BakeTimer / m_BakeTotalTime;
				if (m_BakeProcess >= 1)
				{
					m_isBakeFinish = true;
					m_isOnBake = false;
					return;
				}
				// Each stage runs once, guarded by its flag; stages are checked highest first, so
				// one frame can pass more than one.
				if (m_BakeProcess >= 0.75f && m_isBakeStep3 == false)
				{
					if (m_star3 != null)
					{
						m_star3.SetActive(true);
					}
					croissant.GetComponent<DynamicAsset>().url = "5Chocolate_Croissant_cut/15-17/croissant.png";
					if (filling)
					{
						filling.SetActive(true);
					}
					m_isBakeStep3 = true;
				}
				if (m_BakeProcess >= 0.5f && m_isBakeStep2 == false)
				{
					if (m_star2 != null)
					{
						m_star2.SetActive(true);
					}
					m_isBakeStep2 = true;
				}
				if (m_BakeProcess >= 0.25f && m_isBakeStep1 == false)
				{
					if (m_star1 != null)
					{
						m_star1.SetActive(true);
					}
					croissant.GetComponent<DynamicAsset>().url = "5Chocolate_Croissant_cut/15-17/croissant1.png";
					Debug.Log("烤到第一阶段了！！！！！！！！！！");
					m_isBakeStep1 = true;
				}
				if (m_BakeProcess >= 0 && m_isBakeStep0 == false)
				{
					m_isBakeStep0 = true;
				}

				// Added after the checks, so each frame's progress reflects the time up to the
				// previous frame.
				m_BakeTimer += Time.deltaTime;
			}
		}

		void nextButtonClick()
		{
			goStep(16);
		}

	}
}
