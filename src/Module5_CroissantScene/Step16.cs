/*
 * Handles choosing a jam for the croissant. Start loads the filling sprite from m_SelectFilling
 * and shows the empty jar. SelectJam then takes taps on jam items whose names are integer indices,
 * marks the chosen item and loads its jam sprite; the first accepted choice completes the step.
 * The next button hands both indices to the sibling Step17 before moving to step 17.
 */
using DG.Tweening;
using UnityEngine;

namespace Module5_CroissantScene
{
	public class Step16 : StepBase
	{
		public GameObject jamScroll;
		
		private GameObject m_prevJam;
		public int m_SelectFilling = -1;
		public int m_SelectJam = -1;

		public GameObject jam;  
		public GameObject emptyjam;  
		public GameObject butter;  
		public GameObject croissant;
		public GameObject plate;
		public GameObject filling;
		public GameObject win;

		bool m_isSelectJam;
		bool m_isNextReady;
		int ClickCount=0;

		void Start ()
		{
			filling.GetComponent<DynamicAsset>().url = "5Chocolate_Croissant_cut/15-17/" + m_SelectFilling + ".png";

			if (jamScroll)
			{
				jamScroll.GetComponent<ScrollRectExtends>().Init();

				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_selection_bar_move_in, 1, 0);
			}
			if (jam  && emptyjam)
			{
				emptyjam.SetActive(true);
				jam.SetActive(false);
			}

			_nextButtonClick += nextButtonClick;
		}

		void Update ()
		{
			
		}

		public void SelectJam (GameObject go)
		{
			// Tapping the item that is already chosen does nothing.
			if (m_prevJam != null &&    m_prevJam.name == go.name)
			{
				return;
			}
			Debug.Log("======OnClickCallback");

			RewardManager rm = jamScroll.GetComponent<RewardManager>();
			if (rm != null)
			{
				// When the reward manager returns true for this item, the selection stops here and
				// nothing is changed.
				bool hasRequeset = rm.Requeset(go,0,true);
				Debug.Log("======request==="+hasRequeset);
				if (hasRequeset)
				{
					return;
				}
			}

			if (m_isSelectJam)
			{
				return;
			}
			m_isSelectJam = true;
			// The item's name must parse as an integer, since int.Parse throws otherwise; an item
			// named "3" loads jam/3.png.
			m_SelectJam = int.Parse(go.name);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_click_button, 1, 0);

			if (win)
			{
				win.GetComponent<Particle2DSystem>().Play();
			}

			// Praise plays on every second accepted choice: the first raises ClickCount to 1, the
			// second plays the sound and resets it to 0.
			if (ClickCount>=1)
			{
				ClickCount =0;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Great5_1(), 1, 0);
			}
			else
			{
				ClickCount++;
			}

			if (m_prevJam != null)
			{
				m_prevJam.transform.Find("right").gameObject.SetActive(false);
			}
			go.transform.Find("right").gameObject.SetActive(true);
			m_prevJam = go;

			string url = "5Chocolate_Croissant_cut/15-17/jam/" + m_SelectJam + ".png";
			jam.GetComponent<DynamicAsset>().url = url;

			// Only the first choice swaps the empty jar for the filled one and ends the step;
			// later choices only change the jam sprite.
			if (m_isNextReady == false)
			{
				m_isNextReady = true;

				jam.SetActive(true);
				emptyjam.SetActive(false);

				if (menuLayer)
				{
					menuLayer.MakeFinish(MenuLayer.jam50g);
				}

				StepEnd();
			}
			m_isSelectJam = false;

		}

		void nextButtonClick()
		{
			// Step17 must be a sibling named "Step17"; its indices are set here before goStep(17).
			var step17 =	transform.parent.Find("Step17"); 
			step17.GetComponent<Step17>().m_SelectFilling = m_SelectFilling;
			step17.GetComponent<Step17>().m_SelectJam = m_SelectJam;

			if (jamScroll.activeSelf)
			{
				jamScroll.GetComponent<ScrollRectExtends>().DisappearFunc(true);
			}

			AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_clock_claps, 1, 0);
			AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_voila_cant_wait_to_try, 1, 0);
			goStep(17);
		}
	}
}
