/*
 * Runs the seasoning step. Start first copies selectMold into Step5, then dresses the mold
 * containers with textures and raw egg layers, and slides the salt and pepper shakers in. Each
 * shaker is wired to drag callbacks that fade its shadow. The pot's hover event is routed by
 * object name to a pour method, and that method runs at most once per shaker. Each pour's
 * callbacks play sound, spawn a particle effect, add a seasoning layer to the pot and record it in
 * the Container lists. When both shakers have reported onPourEnd, StepEnd moves on to step 5.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Module3_FriedEggsScene
{
	public class Step4 : StepBase {

		/// <summary>
		/// Sort order handed to AddFood for each seasoning layer. It is incremented after every
		/// pour, so salt then pepper get 81 and 82, and the later pour draws above the earlier one.
		/// </summary>
		private int condiOrder = 81;

		public CanvasScaler referenceCanvas;
		/// <summary>
		/// Mold choice copied forward to Step5. Only values 1 to 9 dress the molds: 1 to 4 show two
		/// molds side by side, and 5 to 9 show one centered mold with an extra body layer and a
		/// yolk layer.
		/// </summary>
		public int selectMold = 0;

		public GameObject pot;
		public GameObject salt;
		public GameObject pepper;
		public GameObject mold1;
		public GameObject mold2;

		/// <summary>
		/// Child objects named "shadow" under each shaker, looked up in Start and faded while the
		/// shaker is dragged.
		/// </summary>
		private GameObject m_saltshadow;
		private GameObject m_peppershadow;

		/// <summary>
		/// The m_isPour flags stop a second pour while the hover event keeps firing. The
		/// m_isPour...Finish flags are set by onPourEnd, and both must be true before StepEnd runs.
		/// </summary>
		private bool m_isPourSalt = false;
		private bool m_isPourSaltFinish = false;
		private bool m_isPourPepper = false;
		private bool m_isPourPepperFinish = false;

		// Use this for initialization
		void Start () {
			// Step5 reads its own selectMold to rebuild the same molds, so the value is passed on
			// here.
			transform.parent.Find ("Step5").GetComponent<Step5> ().selectMold = selectMold;

			// Values outside 1 to 9, such as the default 0, leave both molds untouched and
			// inactive as configured.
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
				// Zero offset, so every egg and yolk layer sits at the container's origin.
				Vector2 eggPos = new Vector2 ();

				if (selectMold <= 4) {
					mold1.GetComponent<Container> ().AddFood (eggPath1, null, false, false, 1.2f, eggPos, new Vector3 (), -1);
				} else {
					mold1.GetComponent<Container> ().AddFood (eggPath1, null, false, false, 1.2f, eggPos, new Vector3 (), -1);
					mold1.GetComponent<Container> ().AddFood (yolkPath1, null, false, false, 1.2f, eggPos, Vector3.one, 50);
				}

				if (selectMold <= 4) {
					mold2.GetComponent<Container> ().AddFood (eggPath1, null, false, false, 1.2f, eggPos, new Vector3 (), -1);
				} else {
					mold1.GetComponent<Container> ().AddFood (eggPath2, null, false, false, 1.2f, eggPos, new Vector3 (), -1);
					mold1.GetComponent<Container> ().AddFood (yolkPath2, null, false, false, 1.2f, eggPos, Vector3.one, 50);
				}


				if (selectMold <= 4) {
					// Offsets are scaled by the reference canvas scale times 100. With a
					// localScale of 0.01 the molds sit at x = -1 and x = +1, and 0.3 units above
					// the pot.
					mold1.transform.position = new Vector3 (-1.0f * referenceCanvas.transform.localScale.x*100, pot.transform.position.y + 0.3f*referenceCanvas.transform.localScale.y*100, 0);
					mold2.transform.position = new Vector3 (1.0f*referenceCanvas.transform.localScale.x*100, pot.transform.position.y + 0.3f*referenceCanvas.transform.localScale.y*100, 0);
					mold1.SetActive (true);
					mold2.SetActive (true);
				} else {
					// A single mold is centered at x = 0 at pot height, and mold2 is hidden.
					mold1.transform.position = new Vector3 (0, pot.transform.position.y, 0);
					mold1.SetActive (true);
					mold2.SetActive (false);
				}
			}

			// A shaker is only wired if it has MySpriteDrag. It also needs a child named "shadow",
			// or Find returns null and .gameObject throws.
			if (salt != null && salt.GetComponent<MySpriteDrag>()) {
				salt.GetComponent<MySpriteDrag> ().OnBeginDragAction += OnBeginDragActionFood;
				salt.GetComponent<MySpriteDrag> ().OnEndDragAction += OnEndDragActionFood;
				salt.GetComponent<MySpriteDrag> ().OnTweenBackAction += OnTweenBackActionFood;
				m_saltshadow = salt.transform.Find("shadow").gameObject;

				// The slide sound and the instruction voice line play once, inside the salt branch
				// only.
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out);
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_5salt_5pepper);
				// Assigned before Movein is called. The guide draws a move gesture from the salt's
				// position to the pot's position.
				_moveinEndAction = ()=>{ GuideManager.Instance.ShowGuideMove(salt.transform.position, pot.transform.position, true); };
				Movein (salt, 0.8f, 10f);
			}

			if (pepper != null && pepper.GetComponent<MySpriteDrag>()) {
				pepper.GetComponent<MySpriteDrag> ().OnBeginDragAction += OnBeginDragActionFood;
				pepper.GetComponent<MySpriteDrag> ().OnEndDragAction += OnEndDragActionFood;
				pepper.GetComponent<MySpriteDrag> ().OnTweenBackAction += OnTweenBackActionFood;
				m_peppershadow = pepper.transform.Find("shadow").gameObject;

				Movein (pepper, 0.8f, 10f);
			}
			// The pot reports whatever hovers over it. OnPotHover decides by object name.
			pot.GetComponent<PourLogic>().OnHoverEvent += OnPotHover;
		}
		
		// Update is called once per frame
		void Update ()
		{
			
		}


		/// <summary>
		/// Runs the base drag handling first, then fades the matching shadow in. The object names
		/// must be exactly "Salt" or "Pepper", and other names are ignored.
		/// </summary>
		protected override void OnBeginDragActionFood (MySpriteDrag spriteDrag)
		{
			base.OnBeginDragActionFood (spriteDrag);

			switch (spriteDrag.gameObject.name)
			{
			case "Salt":
				ShadowFade (m_saltshadow,true);
				break;
			case "Pepper":
				ShadowFade (m_peppershadow,true);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Reverses the shadow fade when a released shaker tweens back to its start.
		/// </summary>
		protected override void OnTweenBackActionFood (MySpriteDrag spriteDrag)
		{
			base.OnTweenBackActionFood (spriteDrag);
			switch (spriteDrag.gameObject.name)
			{
			case "Salt":
				ShadowFade (m_saltshadow,false);
				break;
			case "Pepper":
				ShadowFade (m_peppershadow,false);
				break;
			default:
				break;
			}
		}

        /// <summary>
        /// Can fire on many frames while a shaker stays over the pot. The pour methods' flags
        /// absorb the repeats.
        /// </summary>
        void OnPotHover(GameObject go){
			switch (go.name)
			{
			case "Salt":
				PourSalt ();
				break;
			case "Pepper":
				PourPepper ();
				break;
			default:
				break;
			}
		}

		void PourSalt(){
			if (m_isPourSalt) {
				return;
			}
			m_isPourSalt = true;

			// Turning off auto-back keeps the shaker from snapping home when released mid-pour.
			// Order 200 lifts it above the scene until pouring starts.
			salt.GetComponent<MySpriteDrag> ().releaseAutoBack = false;
			salt.GetComponent<SpriteRenderer> ().sortingOrder = 200;

			// Captured by both onPouring and onPourFinish, so the finish callback can reach the
			// particle object created during pouring.
			GameObject ps = null;

			if (salt.GetComponent<PourTool> ()) {
				// While pouring, the shaker drops to order 40 so the particles at order 150 draw
				// over it. The effect is parented to the shaker at the position of its "trigger"
				// child.
				salt.GetComponent<PourTool> ().onPouring = delegate {
					AudioManager.Instance.PlayMusic (SoundConfig.Sound_salt_shaker, looping:true);
					salt.GetComponent<SpriteRenderer> ().sortingLayerName = itemsortingLayerName;
					salt.GetComponent<SpriteRenderer> ().sortingOrder = 40;
					ps = Instantiate (Resources.Load("Prefab/PourSalt")) as GameObject;
					ps.transform.SetParent (salt.transform);
					ps.transform.localPosition = salt.transform.Find ("trigger").transform.localPosition + new Vector3 (0f, 0f, 0f);
					ps.GetComponent<Particle2DSystem> ().sortingLayerName = itemsortingLayerName;
					ps.GetComponent<Particle2DSystem> ().sortingOrder = 150;

					string filePath = "3FriedEggsBacon_cut/make1/pan_salt.png";
					Vector2 delta = new Vector2();

					pot.GetComponent<Container> ().AddFood (filePath, null, true, false,3.0f, delta, Vector3.one,condiOrder);
					condiOrder++;

					// The texture path and offset are also appended to the Container lists on the
					// Pot found under Step4. This keeps a record of each seasoning alongside the
					// visible layer.
					Transform step4Pot = transform.parent.Find ("Step4").Find ("Pot");
					step4Pot.GetComponent<Container> ().m_foodTextureArr.Add (filePath);
					step4Pot.GetComponent<Container> ().m_foodTexturePos.Add (delta);
				
				};

				// Reparenting the particles to the shaker's parent lets them linger for 5 seconds
				// after stopping, without following the shaker.
				salt.GetComponent<PourTool> ().onPourFinish = delegate {
					AudioManager.Instance.StopMusicByPath (SoundConfig.Sound_salt_shaker);

					AudioManager.Instance.PlaySoundEffect (SoundConfig.Vo_talented);

					ps.transform.SetParent (salt.transform.parent);
					ps.GetComponent<Particle2DSystem> ().Stop (false);
					if (ps != null) {
						Destroy (ps, 5.0f);
					}
					if (menuLayer) {
						menuLayer.MakeFinish(MenuLayer.salt5g);
					}
				};
				// Whichever shaker's onPourEnd arrives second sees both flags true and ends the
				// step.
				salt.GetComponent<PourTool> ().onPourEnd = delegate {
					m_isPourSaltFinish = true;
					if (m_isPourSaltFinish && m_isPourPepperFinish) {
						StepEnd();
					}
				};



				// Kills running tweens such as the slide-in, restores default rotation and scale,
				// and disables dragging, so the pour animation starts from a known pose.
				salt.transform.DOKill();
				salt.GetComponent<MySpriteDrag> ().SetDefaultRotation ();
				salt.GetComponent<MySpriteDrag> ().SetDefaultScale ();
				salt.GetComponent<MySpriteDrag> ().enabled = false;
				salt.GetComponent<PourTool> ().DoPourIngredient ();
			}
		}

		/// <summary>
		/// Same sequence as PourSalt, using the pepper prefab, the pepper texture, a different
		/// voice line and the blackpepper5g menu entry. It shares condiOrder, so it gets the next
		/// order after salt.
		/// </summary>
		void PourPepper(){
			if (m_isPourPepper) {
				return;
			}
			m_isPourPepper = true;

			pepper.GetComponent<MySpriteDrag> ().releaseAutoBack = false;
			pepper.GetComponent<SpriteRenderer> ().sortingOrder = 200;

			GameObject ps = null;

			if (pepper.GetComponent<PourTool> ()) {
				pepper.GetComponent<PourTool> ().onPouring = delegate {
					AudioManager.Instance.PlayMusic (SoundConfig.Sound_salt_shaker, looping:true);
					pepper.GetComponent<SpriteRenderer> ().sortingLayerName = itemsortingLayerName;
					pepper.GetComponent<SpriteRenderer> ().sortingOrder = 40;
					ps = Instantiate (Resources.Load("Prefab/PourPepper")) as GameObject;
					ps.transform.SetParent (pepper.transform);
					ps.transform.localPosition = pepper.transform.Find ("trigger").transform.localPosition + new Vector3 (0f, 0f, 0f);
					ps.GetComponent<Particle2DSystem> ().sortingLayerName = itemsortingLayerName;
					ps.GetComponent<Particle2DSystem> ().sortingOrder = 150;

					string filePath = "3FriedEggsBacon_cut/make1/pan_pepper1.png";
					Vector2 delta = new Vector2();

					pot.GetComponent<Container> ().AddFood (filePath, null, true, false,3.0f, delta, Vector3.one,condiOrder);
					condiOrder++;

					Transform step4Pot = transform.parent.Find ("Step4").Find ("Pot");
					step4Pot.GetComponent<Container> ().m_foodTextureArr.Add (filePath);
					step4Pot.GetComponent<Container> ().m_foodTexturePos.Add (delta);
				};

				pepper.GetComponent<PourTool> ().onPourFinish = delegate {
					AudioManager.Instance.StopMusicByPath (SoundConfig.Sound_salt_shaker);

					AudioManager.Instance.PlaySoundEffect (SoundConfig.Vo_ah_ha);

					ps.transform.SetParent (pepper.transform.parent);
					ps.GetComponent<Particle2DSystem> ().Stop (false);
					if (ps != null) {
						Destroy (ps, 5.0f);
					}
					if (menuLayer) {
						menuLayer.MakeFinish(MenuLayer.blackpepper5g);
					}
				};
				pepper.GetComponent<PourTool> ().onPourEnd = delegate {
					m_isPourPepperFinish = true;
					if (m_isPourSaltFinish && m_isPourPepperFinish) {
						StepEnd();
					}
				};
				pepper.transform.DOKill();
				pepper.GetComponent<MySpriteDrag> ().SetDefaultRotation ();
				pepper.GetComponent<MySpriteDrag> ().SetDefaultScale ();
				pepper.GetComponent<MySpriteDrag> ().enabled = false;
				pepper.GetComponent<PourTool> ().DoPourIngredient ();
			}
		}

		/// <summary>
		/// Goes straight to step 5 instead of running the base step ending.
		/// </summary>
		protected override void StepEnd ()
		{
			goStep (5);
		}
	}
}
