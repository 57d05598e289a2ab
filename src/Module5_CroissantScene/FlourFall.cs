/*
 * Keeps spawning falling flour sprites under this object until it is stopped. ShowAnimation and
 * StopAnimation start and stop the DoAnimation coroutine by its string name, so that name must
 * match the method. Every half second the coroutine creates 20 copies of the FlourFall prefab at
 * random points along powderRect. Each copy fades in while sliding down and is destroyed when its
 * tween sequence ends, so flakes already spawned still finish after a stop.
 */
using System.Collections;

using UnityEngine;
using DG.Tweening;

/// <summary>
/// 斜坡上的面粉下滑的动画。
/// </summary>
public class FlourFall : MonoBehaviour {

	public Rect powderRect;
	public int sortingOrder = 10;
	public string sortingLayerName = "Default";
	/// <summary>
	/// 显示面粉下落动画。
	/// </summary>
	public void ShowAnimation(){
		StartCoroutine ("DoAnimation");
	}
	/// <summary>
	/// 停止面粉下雪动画。
	/// </summary>
	public void StopAnimation(){
		StopCoroutine ("DoAnimation");
	}

	IEnumerator DoAnimation(){
		while (true) {
			//频繁刷新会掉帧，需要找到一个合适的折中的数量。
			for (var i = 0; i < 20; i++) {
				var obj = GameObject.Instantiate (Resources.Load ("Prefab/FlourFall")) as GameObject;
				obj.transform.SetParent (this.transform, false);
				//重新计算随机点
				obj.transform.localPosition = new Vector2 (powderRect.x + Random.Range (-powderRect.width / 2f, powderRect.width / 2f), powderRect.y + Random.Range (1, 10) * 0.01f);
				//透明度为0
				Color c = obj.GetComponent<SpriteRenderer> ().color;
				c.a = 0;
				obj.GetComponent<SpriteRenderer> ().color = c;
				//设置层级
				obj.GetComponent<SpriteRenderer> ().sortingLayerName = sortingLayerName;
				obj.GetComponent<SpriteRenderer> ().sortingOrder = sortingOrder;
				//目标Y
				float targetY = -powderRect.size.y + obj.GetComponent<SpriteRenderer>().bounds.size.y + Random.Range (0.1f, 0.3f);
				//tween动画
				Sequence seq = DOTween.Sequence ();
				seq.Append (obj.transform.DOLocalMoveY (targetY, 0.6f));
				seq.Join (obj.GetComponent<SpriteRenderer>().DOFade (1, 0.5f));
				seq.OnComplete (() => {
					Destroy(obj);
				});
				// Each flake starts 0.01 to 0.09 s late, because the integer Random.Range excludes
				// 10.
				seq.PrependInterval (Random.Range (1, 10)* 0.01f);
			}
			yield return new WaitForSeconds (0.5f);
		}
	}

}
