/*
 * Runs the flour-sifting stage. Start slides the spoon, flour bag and sieve in and listens for
 * objects hovering over the sieve; when the spoon arrives, PourFlour hands it to its PourTool,
 * whose callbacks fade the spoon's contents, spray powder, add a flour layer to the sieve and,
 * when done, send the flour out and point the player at the sieve. OnShakeSieve works only after
 * pouring has finished: each shake plays a three-second shake, pours from the sieve and shows
 * falling flour, and the first also adds flour to this bowl and to Step3's bowl. After the second
 * shake the sieve slides away and the step ends; the next button goes to step 3.
 */
using DG.Tweening;
using UnityEngine;

namespace Module5_CroissantScene
{
	public class Step2 : StepBase
	{
		public GameObject flour;
		public GameObject spoon;
		public GameObject sieve;
		public GameObject bowl;

		bool m_isPourFlour;
		bool m_isPourFlourFinish;
		bool m_isShakeFlour;
		bool m_isShakeFlourFinish;
		int m_ShakeSieveCount;

		void Start ()
		{
			if (spoon && spoon.GetComponent<MySpriteDrag>())
			{
				spoon.GetComponent<MySpriteDrag>().OnBeginDragAction += OnBeginDragActionFood;
				spoon.GetComponent<MySpriteDrag>().OnEndDragAction += OnEndDragActionFood;
				spoon.GetComponent<MySpriteDrag>().OnTweenBackAction += OnTweenBackActionFood;
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_tool_slide_in_and_out, 1, 0);
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_Then_sieve_300flour, 1, 0);
				Movein(spoon, 0.8f, 10);
				
			}
			if (flour)
			{
				// Holds the guide gesture from the flour to the sieve; it is assigned just before
				// the flour's Movein call.
				_moveinEndAction = () =>
				{
				  GuideManager.Instance.ShowGuideMove(flour.transform.position, sieve.transform.position, true); 
				};
				Movein(flour, 0.8f, 10);
			}
			if (sieve)
			{
				Movein(sieve, 0.8f, -10);
			}
			sieve.GetComponent<PourLogic>().OnHoverEvent += OnSieveHover; 

			_nextButtonClick += nextButtonClick;

		}

		void Update ()
		{
			
		}

		void OnSieveHover(GameObject go)
		{
			// Only an object named "Spoon" starts pouring; other objects over the sieve are
			// ignored.
			switch (go.name)
			{
				case "Spoon":
					PourFlour();
					break;
			}
		}
			

		void PourFlour()
		{
			// Pouring happens once; later hovers return here.
			if (m_isPourFlour)
			{
				return;
			}
			m_isPourFlour = true;
			spoon.GetComponent<MySpriteDrag>().releaseAutoBack = false;
			// Spoon body at 200 and its children at 201 keep the contents drawn above the spoon
			// while it moves into place.
			spoon.GetComponent<SpriteRenderer>().sortingOrder = 200;
			SpriteRenderer[] srArr;
			srArr = spoon.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer sr in srArr)
			{
				if (sr.gameObject != spoon)
				{
					sr.sortingOrder = 201;
				}
			}

			// Created in onPouring and used in onPourFinish, so the PourTool must run onPouring
			// first.
			GameObject pourParticle = null;
			spoon.GetComponent<PourTool>().onPouring = () =>
			{ 
				spoon.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
				// In the item layer the order becomes spoon 140, contents 141 and powder particle
				// 142, so the powder draws on top.
				spoon.GetComponent<SpriteRenderer>().sortingOrder = 140;
				AudioManager.Instance.PlayMusic(SoundConfig.Sound_pour_flour,1,true);

				srArr = spoon.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer sr in srArr)
				{
					if (sr.gameObject != spoon)
					{
						sr.sortingOrder = 141;
						Sequence s = DOTween.Sequence();
						s.Append(sr.DOFade(0, 3));
					}
				}

				pourParticle = Instantiate(Resources.Load("Prefab/PourPowder")) as GameObject;
				pourParticle.transform.SetParent(spoon.transform);
				pourParticle.transform.localPosition = spoon.transform.Find("trigger").transform.localPosition + new Vector3(0, 0, 0);
				pourParticle.GetComponent<Particle2DSystem>().sortingLayerName = itemsortingLayerName;
				pourParticle.GetComponent<Particle2DSystem>().sortingOrder = 142;

				//overlay
				string flourUrl = "4Waffles_cut/2-4/bowl_flour.png";
				Vector2 dis = default(Vector2) + new Vector2(0, 0);
				sieve.GetComponent<Container>().AddFood(flourUrl, null, true, false, 3, dis);
			};
			spoon.GetComponent<PourTool>().onPourFinish= () =>
			{
				AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_pour_flour); 
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_great, 1, 0);
				pourParticle.transform.SetParent(spoon.transform.parent);
				pourParticle.GetComponent<Particle2DSystem>().Stop(false);

				if (pourParticle != null)
				{
					Destroy(pourParticle, 5);
				}

				Moveout(flour, 0.8f, true, 10);

			};
			spoon.GetComponent<PourTool>().onPourEnd= () =>{

				// Unlocks OnShakeSieve, which returns early until this flag is set.
				m_isPourFlourFinish = true;
				if (m_isPourFlourFinish)
				{
					GuideManager.Instance.ShowGuideTouch(sieve.transform.position, true);
				}

			};
			// Stops running tweens on the spoon before resetting its rotation and scale and
			// disabling dragging, so nothing else moves it while the PourTool animates.
			spoon.transform.DOKill();
			spoon.GetComponent<MySpriteDrag>().SetDefaultRotation();
			spoon.GetComponent<MySpriteDrag>().SetDefaultScale();
			spoon.GetComponent<MySpriteDrag>().enabled = false;

			spoon.GetComponent<PourTool>().DoPourIngredient();
		}

		public void OnShakeSieve ()
		{
			if (!m_isPourFlourFinish)
			{
				return;
			} 
			// Blocks a new shake while one plays; the flag is cleared only after the first shake,
			// so at most two shakes run.
			if (m_isShakeFlour)
			{
				return;
			}
			m_isShakeFlour = true;
			GuideManager.Instance.RemoveAllGuides();
			
			m_ShakeSieveCount++;
			Debug.Log("Shake!!!");
			Sequence seq = DOTween.Sequence(); 
		
			AudioManager.Instance.PlayMusic(SoundConfig.Sound_shake_bowl,1, true);
			// The three-second shake decides when the stop callback runs; the sequence then waits
			// a further 0.5 s.
			seq.Append(sieve.transform.DOShakePosition(3, strength: 0.5f, vibrato: 5, randomness: 0, snapping: false, fadeOut: true));
			if (m_ShakeSieveCount==1)
			{
				sieve.GetComponent<Container>().PourFood (true, 1.6f, 0.7f);
			}
			if (m_ShakeSieveCount==2)
			{
				sieve.GetComponent<Container>().PourFood (true, 1.6f, 0, true);
			}
			
			sieve.GetComponent<FlourFall>().ShowAnimation();

			Vector2 pos = new Vector2(0.1f, -0.6f);
			if (m_ShakeSieveCount==2)
			{
				pos = new Vector2(0, 0.5f);
			}

			if (m_ShakeSieveCount==3)
			{
				pos = new Vector2(0, 0.5f);
			}
			// Step3 must be a sibling holding a child named "Bowl"; it receives this bowl's
			// texture and position lists, and the first shake also records the new flour layer
			// there so Step3 can show the same contents.
			Transform target = transform.parent.Find("Step3").Find("Bowl");
			target.GetComponent<Container>().m_foodTextureArr = bowl.GetComponent<Container>().m_foodTextureArr;
			target.GetComponent<Container>().m_foodTexturePos = bowl.GetComponent<Container>().m_foodTexturePos;

			// Only the first shake adds a flour layer to the bowl, at (0.1, -0.6); the second only
			// pours from the sieve.
			if (m_ShakeSieveCount==1)
			{
				string foodUrl = "4Waffles_cut/2-4/bowl_flour.png";
				bowl.GetComponent<Container>().AddFood (foodUrl, null, true, false, 2, pos);
				target.GetComponent<Container>().m_foodTextureArr.Add(foodUrl);
				target.GetComponent<Container>().m_foodTexturePos.Add(pos);
			}

			seq.AppendCallback(() =>
			{
				AudioManager.Instance.StopMusicByPath(SoundConfig.Sound_shake_bowl); 
				sieve.GetComponent<FlourFall>().StopAnimation();
			});
			seq.AppendInterval(0.5f);
			seq.AppendCallback(() =>
			{
				// After shake one the flag is cleared to allow shake two; after shake two the
				// sieve leaves instead.
				if (m_ShakeSieveCount<=1)
				{
					m_isShakeFlour = false;
				}
				else
				{
					AudioManager.Instance.PlaySoundEffect(SoundConfig.Vo_oh_yeah, 1, 0);
					if (menuLayer)
					{
						menuLayer.MakeFinish(MenuLayer.flour300g);
					}
					//Sieve leave
					sieve.transform.DOMoveX(10, 1).SetEase(Ease.InOutBack).OnComplete(() =>
					{
						
						// Runs once the sieve has slid out to x = 10; the sieve is destroyed
						// before the step is marked finished and ended.
						Destroy(sieve);
						m_isShakeFlourFinish = true;

						if (m_isShakeFlourFinish)
						{
							StepEnd();
						}
					});
				} 
			});
		}

		protected override void StepEnd()
		{
			base.StepEnd();
		}
		void nextButtonClick()
		{
			goStep(3);
		}
	}
}
