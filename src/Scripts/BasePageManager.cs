/*
 * Base for a page scene. On Start it can show the home button, then preloads the inspector-listed
 * assets, each in its own coroutine, into static caches keyed by asset path. It calls the
 * overridable PreLoadComplete once the last load finishes, so subclasses can build their page
 * there. The caches and sharedData are static, so they outlive a single page. OnDestroy stops
 * audio, clears the TouchManager handlers and destroys every cached sprite and texture.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BasePageManager : MonoBehaviour
{
	[System.Serializable]
	public class Asset
	{
		public string path;
		public AssetPath folder;
		public AssetType type;
		public string description;
		public SpriteMeshType meshType = SpriteMeshType.Tight;
	}
	public enum AssetPath
	{
		StreamingAssets,
		Resources
	}
	public enum AssetType
	{
		Sprite,
		Texture2D,
		Audio,
		Text,
		Sprites,
	}

	public AudioClip bgMusic;
	public GameObject m_gameUI;
	public GameObject m_gameLayer;

	/// <summary>
	/// Static, so it is shared by every page and keyed by the Asset.path used to load it;
	/// DestroyCached empties it for all of them.
	/// </summary>
	public static Dictionary<string, Sprite> cacheSprite = new Dictionary<string, Sprite>();
	public static Dictionary<string, Texture2D> cacheTexture2D = new Dictionary<string, Texture2D>();
	public static Dictionary<string, object> sharedData = new Dictionary<string, object>();
	public Asset[] preLoadTextures;
	/// <summary>
	/// Counts finished loads against m_loadTotal. Every entry counts, including Text or Audio
	/// entries that nothing here caches.
	/// </summary>
	private int m_loadIndex;
	private int m_loadTotal;

	public bool m_showHomeBtn = true;

	protected virtual void Start ()
	{
		Debug.Log("=======Start==");
		if (m_showHomeBtn && m_gameUI) {
			m_gameUI.GetComponent<GameUIManager>().ShowButton("Btn_Home",true);
		}
		StartPreLoad();
	}

	public void StartPreLoad()
	{

		if (bgMusic) {
			AudioManager.Instance.PlayBgMusic(bgMusic,true);
		}
		if(preLoadTextures!=null && preLoadTextures.Length>0)
		{
			m_loadTotal = preLoadTextures.Length;
			foreach(Asset asset in preLoadTextures)
			{
				// All loads start at once and can finish in any order, so completion is judged by
				// count rather than by which asset ends last.
				StartCoroutine(LoadAsset(asset));
			}
		}
		else
		{
			PreLoadComplete();
		}
	}

	/// 加载指定资源
	IEnumerator LoadAsset(Asset asset)
	{
		if(asset.folder == AssetPath.Resources)
		{
			switch(asset.type)
			{
				case AssetType.Texture2D:
				case AssetType.Sprite:
				ResourceRequest res = Resources.LoadAsync<Texture2D>( asset.path );
				yield return res;
				Texture2D t = (Texture2D) res.asset;
				cacheTexture2D[asset.path] = t;
				if(asset.type == AssetType.Sprite)
				{
					// Pivot at the centre, 100 pixels per unit, no extrude; a 200x100 texture
					// gives a sprite of 2 by 1 units.
					cacheSprite[asset.path] = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.one * 0.5f, 100, 0, asset.meshType);
				}
				break;
			}
		}
		else
		{
			WWW www = new WWW(FileUtil.streamingAssetPath + asset.path);
			yield return www;
			switch(asset.type)
			{
				case AssetType.Texture2D:
				case AssetType.Sprite:
				Texture2D t = www.textureNonReadable;
				cacheTexture2D[asset.path] = t;
				if(asset.type == AssetType.Sprite)
				{
					cacheSprite[asset.path] = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.one * 0.5f, 100, 0, asset.meshType);
				}
				break;
			}
			www.Dispose();
		}

		m_loadIndex ++;
		// With three assets, only the coroutine that brings the count to 3 calls PreLoadComplete,
		// after a 0.1 s wait.
		if(m_loadIndex == m_loadTotal)
		{
			yield return new WaitForSeconds(0.1f);
			PreLoadComplete();
		}
	}

	protected virtual void PreLoadComplete()
	{
		Debug.Log("=> PreLoadComplete");
		if (bgMusic) {
			AudioManager.Instance.PlayBgMusic(bgMusic,true);
		}
	}

	protected virtual void displayPreLoadTextures()
	{
		
	}

	protected virtual void OnDestroy()
	{
		AudioManager.Instance.StopAll (true);

		TouchManager.Instance.onFirstTouchBegan = null;
		TouchManager.Instance.onFirstTouchMoved = null;
		TouchManager.Instance.onFirstTouchEnded = null;
		TouchManager.Instance.onTwoTouchMoved = null;

		DestroyCached();
	}

	public void DestroyCached()
	{
		foreach(Sprite s in cacheSprite.Values)
		{
			DestroyImmediate(s);
		}
		foreach(Texture2D t in cacheTexture2D.Values)
		{
			DestroyImmediate(t);
		}
		cacheSprite.Clear();
		cacheTexture2D.Clear();
	}
}
