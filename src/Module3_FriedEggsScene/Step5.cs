/*
 * Runs the frying step. Start passes selectMold on to Step6, rebuilds the molds as the seasoning
 * step did, and re-adds the salt and pepper layers to the pot. It then starts the pulsing gas and
 * the fire and arms the bake. Each frame, Update calls BakeProgress, which turns a 10-second timer
 * into a 0 to 1 progress value shown on the slider. At 25, 50 and 75 percent, progress reveals
 * stars and swaps in more-fried egg textures. At 100 percent it shuts off the heat, shows the
 * finished egg image, plays the closing sounds and hides the slider. Moving on to step 6 is left
 * to the next-button callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Module3_FriedEggsScene
{
	public class Step5 : StepBase {
		public CanvasScaler referenceCanvas;
		public int selectMold = 0;

		public GameObject mold1;
		public GameObject mold2;

		/// <summary>
		/// Seconds to full progress. Progress is m_BakeTimer divided by this value, so 5 seconds
		/// gives 0.5.
		/// </summary>
		float m_BakeTotalTime = 10.0f;
		/// <summary>
		/// Once set, BakeProgress returns immediately on every later frame.
		/// </summary>
		bool m_isBakeFinish = false;

		/// <summary>
		/// Set only at the end of Start, so no progress runs before the molds and pot are prepared.
		/// </summary>
		bool m_isOnBake = false;
		/// <summary>
		/// One flag per stage, so each threshold's work happens once.
		/// </summary>
		bool m_isBakeStep0 = false;
		bool m_isBakeStep1 = false;
		bool m_isBakeStep2 = false;
		bool m_isBakeStep3 = false;
		float m_BakeProcess = 0.0f;
		float m_BakeTimer = 0.0f;

		public GameObject pot;
		public GameObject progressSlider;
		public GameObject gas;
		public GameObject fire;
		GameObject m_sliderStar1;
		GameObject m_sliderStar2;
		GameObject m_sliderStar3;

		/// <summary>
		/// The first item in the pot when baking starts. Its alpha fades as progress rises.
		/// </summary>
		GameObject butter;

		// Use this for initialization
		void Start () {
			// Step6 receives the same mold choice, as Step5 did from Step4.
			transform.parent.Find ("Step6").GetComponent<Step6> ().selectMold = selectMold;

			// The move to step 6 is tied to the next button rather than to the end of the bake.
			_nextButtonClick += nextButtonClick;


			if (selectMold > 0 && selectMold <= 9) {
				mold1.GetComponent<Container> ().m_frontTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/front.png";
				mold1.GetComponent<Container> ().m_bodyTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/back.png";
				mold2.GetComponent<Container> ().m_frontTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/front.png";
				mold2.GetComponent<Container> ().m_bodyTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/back.png";

				if (selectMold >= 5) {
					mold1.GetComponent<Container> ().m_subfrontTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/body.png";
					mold2.GetComponent<Container> ().m_subfrontTexture = "3FriedEggsBacon_cut/make1/" + selectMold + "/body.png";
				}


				string eggPath1 = "3FriedEggsBacon_cut/make1/" + selectMold + "/egg1.png";
				string eggPath2 = "3FriedEggsBacon_cut/make1/" + selectMold + "/egg2.png";
				string yolkPath1 = "3FriedEggsBacon_cut/make1/" + selectMold + "/yolk1.png";
				string yolkPath2 = "3FriedEggsBacon_cut/make1/" + selectMold + "/yolk2.png";
				Vector2 eggPos = new Vector2 ();

				if (selectMold <= 4) {
					mold1.GetComponent<Container> ().AddFood (eggPath1, null, false, false, 1.2f, eggPos, new Vector3(), -1);
				} else {
					mold1.GetComponent<Container> ().AddFood (eggPath1, null, false, false, 1.2f, eggPos, new Vector3(), -1);
					mold1.GetComponent<Container> ().AddFood (yolkPath1, null, false, false, 1.2f, eggPos, Vector3.one, 50);
				}

				if (selectMold <= 4) {
					mold2.GetComponent<Container> ().AddFood (eggPath1, null, false, false, 1.2f, eggPos, new Vector3(), -1);
				} else {
					mold1.GetComponent<Container> ().AddFood (eggPath2, null, false, false, 1.2f, eggPos, new Vector3(), -1);
					mold1.GetComponent<Container> ().AddFood (yolkPath2, null, false, false, 1.2f, eggPos, Vector3.one, 50);
				}


				if (selectMold <= 4) {
					mold1.transform.position = new Vector3 (-1.0f * referenceCanvas.transform.localScale.x*100, pot.transform.position.y + 0.3f*referenceCanvas.transform.localScale.y*100, 0);
					mold2.transform.position = new Vector3 (1.0f*referenceCanvas.transform.localScale.x*100, pot.transform.position.y + 0.3f*referenceCanvas.transform.localScale.y*100, 0);
					mold1.SetActive (true);
					mold2.SetActive (true);
				} else {
					mold1.transform.position = new Vector3 (0, pot.transform.position.y, 0);
					mold1.SetActive (true);
					mold2.SetActive (false);
				}
			}

			// The stars start hidden and the slider starts at 0, and both are updated by
			// BakeProgress.
			if (progressSlider != null && progressSlider.GetComponent<Slider> ()) {
				m_sliderStar1 = progressSlider.transform.Find ("Star1").gameObject;
				m_sliderStar2 = progressSlider.transform.Find ("Star2").gameObject;
				m_sliderStar3 = progressSlider.transform.Find ("Star3").gameObject;
				m_sliderStar1.SetActive (false);
				m_sliderStar2.SetActive (false);
				m_sliderStar3.SetActive (false);

				progressSlider.GetComponent<Slider> ().normalizedValue = 0.0f;
				progressSlider.SetActive (true);
			}
			if (pot) {
				// Re-adds the two seasoning textures poured in the seasoning step, so the pan
				// shows them here.
				pot.GetComponent<Container> ().AddFood ("3FriedEggsBacon_cut/make1/pan_salt.png", null, false, false, 0.0f, new Vector2 (), new Vector3 (), 100);
				pot.GetComponent<Container> ().AddFood ("3FriedEggsBacon_cut/make1/pan_pepper1.png", null, false, false, 0.0f, new Vector2 (), new Vector3 (), 100);
			}
			if (gas) {
				// Fades the gas sprite toward full alpha and back forever (-1 loops). The tween is
				// killed when baking ends.
				gas.GetComponent<SpriteRenderer> ().DOFade (1f, 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
			}
			if (fire) {
				fire.SetActive (true);
			}

			m_isOnBake = true;
		}

		// Update is called once per frame
		void Update ()
		{
			BakeProgress ();
		}

		void BakeProgress(){
			if (m_isBakeFinish) {
				return;
			}
			if (m_isOnBake) {
				// Clamps progress at 1. For example, a timer of 12.5 seconds gives 1.25, which
				// becomes 1.0.
				m_BakeProcess = (m_BakeTimer / m_BakeTotalTime) >= 1.0f ? 1.0f : (m_BakeTimer / m_BakeTotalTime);
				if (progressSlider != null && progressSlider.GetComponent<Slider> ()) {
					progressSlider.GetComponent<Slider> ().normalizedValue = m_BakeProcess;
				}
				// Reached on the first frame where the timer has hit 10 seconds. The finish flag
				// makes this branch run once.
				if (m_BakeProcess >= 1.0f) {
					m_isBakeFinish = true;
					m_isOnBake = false;
					if (gas) {
						gas.GetComponent<SpriteRenderer> ().DOKill (false);
						gas.SetActive (false);
					}
					if (fire) {
						fire.SetActive (false);
					}

					pot.GetComponent<Container> ().PourFood (true, 0.5f);

					// The finished image comes from make2 and is keyed by mold number. For
					// example, mold 3 gives make2/3.png.
					string path = "3FriedEggsBacon_cut/make2/" + selectMold + ".png";
					Vector2 delta = new Vector2();
					if (selectMold <= 4) {
						mold1.GetComponent<Container> ().PourFood (true, 0.5f);
						mold1.GetComponent<Container> ().AddFood (path, null, true, false,0.1f, delta);

						mold2.GetComponent<Container> ().PourFood (true, 0.5f);
						mold2.GetComponent<Container> ().AddFood (path, null, true, false,0.1f, delta);
					} else {
						mold1.GetComponent<Container> ().PourFood (true, 0.5f);
						mold1.GetComponent<Container> ().AddFood (path, null, true, false,0.1f, delta);
					}

					AudioManager.Instance.PlaySoundEffect (SoundConfig.Sound_ding);

					AudioManager.Instance.StopMusicByPath (SoundConfig.Sound_frying_food);
					AudioManager.Instance.PlaySoundEffect (SoundConfig.Vo_it_smells_so_good);
					if (progressSlider) {
						progressSlider.SetActive (false);
					}

					StepEnd ();

				} else {
					// Stages are tested from highest to lowest, and each fires on the first frame
					// progress reaches it. With 10 seconds total, that is 2.5, 5 and 7.5 seconds.
					// Molds 5 to 9 also get a fried yolk layer at order 50.
					if (m_BakeProcess >= 0.75f && !m_isBakeStep3) {
						if (m_sliderStar3 != null) {
							m_sliderStar3.SetActive (true);
							AudioManager.Instance.PlaySoundEffect (SoundConfig.Sound_magic_effect);
						}

						string path = "3FriedEggsBacon_cut/make1/" + selectMold + "/eggfried3.png";
						string path2 = "3FriedEggsBacon_cut/make1/" + selectMold + "/yolkfried3.png";
						Vector2 delta = new Vector2();
						if (selectMold <= 4) {
							mold1.GetComponent<Container> ().PourFood (true, 0.5f);
							mold1.GetComponent<Container> ().AddFood (path, null, true, false,0.1f, delta);

							mold2.GetComponent<Container> ().PourFood (true, 0.5f);
							mold2.GetComponent<Container> ().AddFood (path, null, true, false,0.1f, delta);
						} else {
							mold1.GetComponent<Container> ().PourFood (true, 0.5f);
							mold1.GetComponent<Container> ().AddFood (path, null, true, false,0.1f, delta);
							mold1.GetComponent<Container> ().AddFood (path2, null, true, false, 0.1f, delta, Vector3.one, 50);
						}

						m_isBakeStep3 = true;
					}
					if (m_BakeProcess >= 0.50f && !m_isBakeStep2) {
						if (m_sliderStar2 != null) {
							m_sliderStar2.SetActive (true);
							AudioManager.Instance.PlaySoundEffect (SoundConfig.Sound_magic_effect);
						}

						string path = "3FriedEggsBacon_cut/make1/" + selectMold + "/eggfried2.png";
						string path2 = "3FriedEggsBacon_cut/make1/" + selectMold + "/yolkfried2.png";
						Vector2 delta = new Vector2();
						if (selectMold <= 4) {
							mold1.GetComponent<Container> ().PourFood (true, 0.5f);
							mold1.GetComponent<Container> ().AddFood (path, null, true, false, 0.1f, delta);

							mold2.GetComponent<Container> ().PourFood (true, 0.5f);
							mold2.GetComponent<Container> ().AddFood (path, null, true, false, 0.1f, delta);
						} else {
							mold1.GetComponent<Container> ().PourFood (true, 0.5f);
							mold1.GetComponent<Container> ().AddFood (path, null, true, false, 0.1f, delta);
							mold1.GetComponent<Container> ().AddFood (path2, null, true, false, 0.1f, delta, Vector3.one, 50);
						}

						AudioManager.Instance.PlaySoundEffect (SoundConfig.Vo_your_fried_egg_will_ready);

						m_isBakeStep2 = true;
					}
					if (m_BakeProcess >= 0.25f && !m_isBakeStep1) {
						if (m_sliderStar1 != null) {
							m_sliderStar1.SetActive (true);
							AudioManager.Instance.PlaySoundEffect (SoundConfig.Sound_magic_effect);
						}

						string path = "3FriedEggsBacon_cut/make1/" + selectMold + "/eggfried1.png";
						string path2 = "3FriedEggsBacon_cut/make1/" + selectMold + "/yolkfried1.png";

						Vector2 delta = new Vector2();
						if (selectMold <= 4) {
							mold1.GetComponent<Container> ().PourFood (true, 0.5f);
							mold1.GetComponent<Container> ().AddFood (path, null, true, false, 0.1f, delta);

							mold2.GetComponent<Container> ().PourFood (true, 0.5f);
							mold2.GetComponent<Container> ().AddFood (path, null, true, false, 0.1f, delta);
						} else {
							mold1.GetComponent<Container> ().PourFood (true, 0.5f);
							mold1.GetComponent<Container> ().AddFood (path, null, true, false, 0.1f, delta);
							mold1.GetComponent<Container> ().AddFood (path2, null, true, false, 0.1f, delta, Vector3.one,50);
						}

						m_isBakeStep1 = true;
					}
					// Always true on the first baking frame, since progress starts at 0. It picks
					// up the butter and starts the looping frying sound.
					if (m_BakeProcess >= 0.00f && !m_isBakeStep0) {

						List<GameObject> arr = pot.GetComponent<Container> ().GetFood ();
						if (arr != null && arr.Count > 0) {
							butter = arr [0];
							Debug.Log ("=====butter======" + butter);
						}
							

						AudioManager.Instance.PlayMusic (SoundConfig.Sound_frying_food, looping:true);
						m_isBakeStep0 = true;
					}
					// Alpha is 1 minus progress, so at progress 0.4 the butter is at 0.6 opacity.
					// Nothing happens if the pot was empty.
					if (m_BakeProcess >= 0.00f && m_BakeProcess <= 1.00f && butter != null) {
						Color color = butter.GetComponent<SpriteRenderer> ().color;
						color.a = 1f - m_BakeProcess;
						butter.GetComponent<SpriteRenderer> ().color = color;
					}

					// The timer advances after the checks, so the first frame is evaluated at
					// progress 0.
					m_BakeTimer += Time.deltaTime;
				}
			}
		}

		/// <summary>
		/// Defers entirely to the base step ending. Step 6 is reached through nextButtonClick.
		/// </summary>
		protected override void StepEnd ()
		{
			base.StepEnd ();
		}

		void nextButtonClick ()
		{
			goStep (6);
		}
	}
}
