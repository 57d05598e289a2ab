/*
 * Runs the butter step in two phases. When the butter is dragged onto the dough, the dough's hover
 * event starts a tween that lifts the butter above the dough, switches it to itemsortingLayerName
 * and drops it in at 1.5 times its scale. StartWrapDough then swaps it for the big butter object,
 * shows the hint and enables the dough's SpriteTouch. OnDoughClick accepts four taps, each
 * changing the dough sprite and moving the guide, and the fourth goes to step 10.
 */
using UnityEngine;
using DG.Tweening;

namespace Module5_CroissantScene
{
	public class Step9 : StepBase
	{
		public GameObject butter;
		public GameObject plate;
		public GameObject dough;
		public GameObject hint;
		public GameObject bigButter;//黄油盒子

		bool m_isReady = false;//准备好了
		bool m_isClick;//是否点击动画
		int m_clickCount = 0; //点击次数

		void Start()
		{
			if (butter)
			{
				butter.GetComponent<MySpriteDrag> ().OnBeginDragAction += OnBeginDragActionFood;
				butter.GetComponent<MySpriteDrag> ().OnEndDragAction += OnEndDragActionFood;
				butter.GetComponent<MySpriteDrag> ().OnTweenBackAction += OnTweenBackActionFood;

				// 材料移出的声音
				AudioManager.Instance.PlaySoundEffect (SoundConfig.Sound_tool_slide_in_and_out);
				_moveinEndAction = () => {
					GuideManager.Instance.ShowGuideMove (butter.transform.position, dough.transform.position, true);
				};
				Movein(butter,0.8f,10);
			}
			if (plate)
			{
				Movein(plate,0.8f,10);
			}
			if (hint)
			{
				hint.SetActive (false);
			}
			if (bigButter)
			{
				bigButter.SetActive (false);
			}

			dough.GetComponent<MixLogic> ().OnHoverEvent += OnDoughHover;
		}

		void Update()
		{

		}
		#region DRAG_EVENT_FUNCTIONS
		private void OnDoughHover(GameObject go)
		{
			Debug.Log ("触发了"+go);
			switch (go.name)
			{
			case "Butter":
				Move ();
				break;
			default:
				break;
			}
		}
		#endregion
		#region STEP_FUNCTIONS
		void Move(){
			//黄油清除补间动画，回到原始的缩放和旋转
			butter.transform.DOKill ();
			butter.GetComponent<MySpriteDrag> ().SetDefaultRotation ();
			butter.GetComponent<MySpriteDrag> ().SetDefaultScale ();
			// Dragging is disabled so input no longer moves the butter while the sequence plays.
			butter.GetComponent<MySpriteDrag> ().enabled = false;
			// sequence 移动，缩放的动画
			DG.Tweening.Sequence butterSequence = DOTween.Sequence ();
			// 黄油先向上的动画
			butterSequence.Append(
				butter.transform.DOMove (dough.transform.position + new Vector3 (0, 3, 0), 1f)
			);
			// 设置黄油的图层到屏幕里面
			butterSequence.AppendCallback (() => {
				butter.GetComponent<SpriteRenderer>().sortingLayerName = itemsortingLayerName;
			});
			// 黄油再从上往下移动
			butterSequence.Append(
				butter.transform.DOMove (dough.transform.position+new Vector3(0.2f,0.2f,0), 1f)
			);
			butterSequence.Join(
				butter.transform.DOScale (Vector3.one * 1.5f, 1f)
			);
			// Runs when the drop ends: the plate slides out and the tap phase begins.
			butterSequence.AppendCallback (()=>{
				AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_drag_corn);
				if (plate)
				{
					Moveout(plate,0.8f,false);
				}
				StartWrapDough ();
			});
		}
		// 黄油开始往面团上涂抹激活面团的SpriteTouch组件
		void StartWrapDough()
		{
			if (bigButter)
			{
				bigButter.SetActive (true);
			}
			if (butter)
			{
				butter.SetActive (false);
				Destroy (butter);
			}
			if (hint)
			{
				hint.SetActive (true);
			}
			if (dough)
			{
				dough.GetComponent<SpriteTouch> ().enabled = true;
			}
			// Points the guide at pos1 under the hint; later taps move it to pos2, pos3 and pos4.
			GuideManager.Instance.ShowGuideTouch (hint.transform.Find ("pos1").position, true, 0);
			m_isReady = true;
		}
		// 涂抹面团时
		public void OnDoughClick()
		{
			
			// Taps count only after StartWrapDough sets m_isReady. m_isClick blocks re-entry and
			// stays set after the fourth tap, so any further taps are ignored.
			if (!m_isReady) return;
			if (m_isClick) return;
			m_isClick = true;
			m_clickCount++;
			AudioManager.Instance.PlaySoundEffect (SoundConfig.Sound_click_button);
			GuideManager.Instance.RemoveGuideTouch ();
			switch (m_clickCount)
			{
			case 1:
				// The first tap removes the big butter object and shows the first spread sprite.
				bigButter.SetActive (false);
				Destroy (bigButter);
				string url = "5Chocolate_Croissant_cut/9-10/flour0.png";
				dough.GetComponent<DynamicAsset> ().url = url;
				GuideManager.Instance.ShowGuideTouch (hint.transform.Find ("pos2").position, true, 0.5f);
				break;
			case 2:
				url = "5Chocolate_Croissant_cut/9-10/flour1.png";
				dough.GetComponent<DynamicAsset> ().url = url;
				GuideManager.Instance.ShowGuideTouch (hint.transform.Find ("pos3").position, true, 0.5f);
				break;
			case 3:
				url = "5Chocolate_Croissant_cut/9-10/flour2.png";
				dough.GetComponent<DynamicAsset> ().url = url;
				GuideManager.Instance.ShowGuideTouch (hint.transform.Find ("pos4").position, true, 0.5f);
				break;

			case 4:
				url = "5Chocolate_Croissant_cut/9-10/flour3.png";
				dough.GetComponent<DynamicAsset> ().url = url;
				break;
			default:
				break;
			}

			// The fourth tap ends the step; earlier taps clear m_isClick so the next tap can run.
			if (m_clickCount >= 4) {
				AudioManager.Instance.PlaySoundEffect (SoundConfig.Great5_2());
				hint.SetActive (false);
				StepEnd ();
			} else {
				m_isClick = false;
			};
		}
		/// <summary>
		/// Goes straight to step 10 without calling the base StepEnd.
		/// </summary>
		protected override void StepEnd()
		{
			goStep (10);
		}
		#endregion
	}
}
