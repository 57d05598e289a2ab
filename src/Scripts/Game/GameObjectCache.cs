/*
 * Snapshots an object's world position, active state, DynamicAsset url and SpriteRenderer sorting
 * settings in CacheData, and writes them back in ResetData. The two calls are meant as a pair:
 * calling ResetData before any CacheData applies the field defaults, which are zero position,
 * inactive, the Default layer and an empty url. A component that is absent is skipped in both
 * directions.
 */
using UnityEngine;

public class GameObjectCache : MonoBehaviour {

	public int _sortingOrder;
	public Vector3 _postion = Vector3.zero;
	public bool _active;
	public string _sortingLayerName = "Default";
	public string _url=string.Empty;

	public void CacheData()
	{
		_postion = transform.position;
		_active = gameObject.activeSelf;

		DynamicAsset da = gameObject.GetComponent<DynamicAsset>();
		if(da != null)
		{
			_url = da.url;
		}

		SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
		if(sr != null)
		{
			_sortingOrder = sr.sortingOrder;
			_sortingLayerName = sr.sortingLayerName;
		}
	}

	public void ResetData()
	{
		transform.position = _postion;
		gameObject.SetActive(_active);

		DynamicAsset da = gameObject.GetComponent<DynamicAsset>();
		if(da != null)
		{
			da.url = _url;
		}
		
		SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
		if(sr != null)
		{
			sr.sortingOrder = _sortingOrder;
			sr.sortingLayerName = _sortingLayerName;
		}
	}
}
