/*
 * Shows looping on-screen tutorial hints (a moving hand, direction arrows, a fading sprite, a
 * tapping hand with ripple circles and a clicking finger) as sprites on the "Guide" sorting layer,
 * each animated by an endlessly looping DOTween sequence. A persistent singleton preloads textures
 * into sprite caches, and every Show method looks its sprite up there. Each hint is stored under a
 * key in one of two dictionaries, and its sequence is stored under the same key and given it as
 * its tween id. The Remove methods kill the sequence and destroy the object by that key. With
 * clean set, a Show call first removes earlier hints of its kind and keeps a single copy under the
 * bare name; without it, each copy gets a numbered key.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class GuideManager : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Set in Awake by the first instance; later instances destroy themselves, so at most one
	/// survives.
	/// </summary>
	private static GuideManager m_instance;

	/// <summary>
	/// 同一个需要多个的时候用此容器
	/// </summary>
	private Dictionary<string,GameObject> m_guidesListCommon = new Dictionary<string, GameObject>();

	/// <summary>
	/// 只需要保留一份的指示容器
	/// </summary>
	private Dictionary<string,GameObject> m_guidesList = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// 保留DO动画
	/// </summary>
	private Dictionary<string,Sequence> m_sequenceList = new Dictionary<string, Sequence>();

	/// <summary>
	/// 缓存贴图
	/// </summary>
	private Dictionary<string, Texture2D> cacheTexture2D = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Keyed by the same name as cacheTexture2D; each sprite spans the whole texture with its pivot
	/// at the centre.
	/// </summary>
	private Dictionary<string, Sprite> cacheSprite = new Dictionary<string, Sprite>();

	/// <summary>
	/// Indexed by the int value of Direction, so its order must stay left, right, up, down to match
	/// the enum.
	/// </summary>
	private string[] suf = new string[]{"left","right","up","down"};

	public enum Direction {
		left = 0,
		right = 1,
		up = 2,
		down = 3,
	}

	public static GuideManager Instance {
        get
        {
			// AddComponent runs Awake at once, which stores the new component in m_instance, so
			// later calls return it.
			if(m_instance == null)
			{
				GameObject gameObj = new GameObject("[Guide]");
    			return gameObj.AddComponent<GuideManager>();
			}
            return m_instance;
        }
    }

	void Awake () {
		// A second copy, for example from a scene that also contains this component, removes
		// itself and keeps the existing singleton.
		if(m_instance != null)
		{
            Destroy(this.gameObject);
			return;
		}
        m_instance = this;
        DontDestroyOnLoad(this.gameObject);

		// Loading is asynchronous, so these sprites only appear in cacheSprite once their
		// coroutines finish; a Show call made earlier will fail the dictionary lookup.
		LoadTexture("hand",SpriteLoader.ResourceType.Resources);
		LoadTexture("click0",SpriteLoader.ResourceType.Resources);
		LoadTexture("click1",SpriteLoader.ResourceType.Resources);
		LoadTexture("click2",SpriteLoader.ResourceType.Resources);
		LoadTexture("direction_button",SpriteLoader.ResourceType.Resources);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LoadTexture(string name, SpriteLoader.ResourceType type = SpriteLoader.ResourceType.Resources){
		string path = name;
		// Only StreamingAssets loads get the ".png" extension; Resources paths stay
		// extension-less. The cache key stays the bare name either way.
		if(type == SpriteLoader.ResourceType.StreamingAssets){
			path = name + ".png";
		}
		Debug.Log("==========load texture " + path);
		StartCoroutine(SpriteLoader.LoadTexture(type,path,(txt)=> {
			// Reloading the same name overwrites both cache entries instead of throwing on a
			// duplicate key.
			if(cacheTexture2D.ContainsKey(name)){
				cacheTexture2D[name] = txt;
			}else{
				cacheTexture2D.Add(name,txt);
			}

			if(cacheSprite.ContainsKey(name)){
				cacheSprite[name] = Sprite.Create(txt,new Rect(0,0,txt.width,txt.height),Vector2.one * 0.5f);
			}else{
				cacheSprite.Add(name,Sprite.Create(txt,new Rect(0,0,txt.width,txt.height),Vector2.one * 0.5f));
			}

			Debug.Log("==========load texture " + path + "   ==finished");
		}));
	}

	/// <summary>
	/// Counts common keys that contain the name as a substring, then steps past any number already
	/// in use. Example: with "finger_move0" and "finger_move2" left, count starts at 2,
	/// "finger_move2" exists, so 3 is returned.
	/// </summary>
	private int GetGuideCount(string name){
		int count = 0;
		foreach(string key in m_guidesListCommon.Keys){
			if(key.IndexOf(name)>=0){
				count ++;
			}
		}
		while(m_guidesListCommon.ContainsKey(name + count)){
			count ++;
		}

		return count;
	}

	/// <summary>
	/// 清除引导
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="index">Index.</param>
	public void RemoveGuide(string name,int index = -1){
		// A non-negative index targets exactly one numbered copy; the key is rebuilt the same way
		// the Show methods build it.
		if(index >= 0){
			string keyName = name + index;
			if(m_guidesListCommon.ContainsKey(keyName)){
				if(m_sequenceList.ContainsKey(keyName)){
					Sequence seq = m_sequenceList[keyName];
					seq.Pause();
					seq.Kill();
					// Also kills any other tween carrying the same id, not just the stored
					// sequence.
					DOTween.Kill(keyName);
					m_sequenceList.Remove(keyName);
					Debug.Log("=======Remove sequenece======" + keyName);
				}
				Debug.Log("=======RemoveGuide======" + keyName);
				Destroy(m_guidesListCommon[keyName]);
				m_guidesListCommon.Remove(keyName);
			}
		}else{
			// Without an index, the single kept copy under the bare name is removed first, then
			// every numbered copy whose key contains the name.
			if(m_guidesList.ContainsKey(name)){
				if(m_sequenceList.ContainsKey(name)){
					Sequence seq = m_sequenceList[name];
					seq.Kill();
					m_sequenceList.Remove(name);
				}
				Debug.Log("=======RemoveGuide======" + name);
				GameObject guide = m_guidesList[name];
				Destroy(guide);
				m_guidesList.Remove(name);
			}

			// Keys are collected and removed after the loop because the dictionary cannot be
			// modified while it is being enumerated.
			List<string> removeList = new List<string>();
			foreach(var node in m_guidesListCommon){
				string key = node.Key;
				if(key.IndexOf(name)>=0){
					if(m_sequenceList.ContainsKey(key)){
						Sequence seq = m_sequenceList[key];
						seq.Kill();
						removeList.Add(key);
					}

					m_sequenceList.Remove(key);
					GameObject guide = m_guidesListCommon[key];
					Destroy(guide);
				}
			}
			foreach(var item in removeList){
				Debug.Log("=======RemoveGuide======" + name);
				m_guidesListCommon.Remove(item);
			}
		}
	}

	public void RemoveGuideMove(int index = -1){
		string name = "finger_move";
		RemoveGuide(name,index);
	}

	public void RemoveGuideDisplay(int index = -1){
		string name = "display";
		RemoveGuide(name,index);
	}

	public void RemoveGuideArrow(int index = -1,Direction direction = Direction.left){
		// The name must match the one ShowGuideArrow built, so the same direction has to be passed
		// to remove an arrow.
		string name = "arrow_" + suf[(int)direction];
		RemoveGuide(name,index);
	}

	public void RemoveGuideTouch(int index = -1){
		string name = "finger_touch";
		RemoveGuide(name,index);
	}

	public void RemoveGuideClick(int index = -1){
		string name = "finger_click";
		RemoveGuide(name,index);
	}

	/// <summary>
	/// 移动指示
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="begin">Begin.</param>
	/// <param name="end">End.</param>
	/// <param name="clean">If set to <c>true</c> clean.</param>
	/// <param name="delay">Delay.</param>
	/// <param name="alpha">Alpha.</param>
	/// <param name="scale">Scale.</param>
	/// <param name="delt">Delt.</param>
	public void ShowGuideMove(string path,Vector3 begin,Vector3 end,bool clean = true,float delay = 0f,float alpha = 1f, float scale = 1f,Vector2 delt = new Vector2()){
		Debug.Log("========ShowGuideMove===" + delt);
		string name = "finger_move";
		// Removing first keeps m_guidesList and m_sequenceList free of this name, so the Add calls
		// below do not throw on a duplicate key.
		if(clean){
			RemoveGuideMove();
		}
		int count = GetGuideCount(name);

		GameObject guide = new GameObject(name);
		guide.AddComponent<SpriteRenderer>().sortingLayerName = "Guide";
		guide.transform.SetParent(this.transform);
		// Throws KeyNotFoundException if path has not been loaded into the cache yet.
		guide.GetComponent<SpriteRenderer>().sprite = cacheSprite[path];
		Color color = guide.GetComponent<SpriteRenderer>().color;
		color.a = alpha;
		guide.GetComponent<SpriteRenderer>().color = color;
		guide.transform.localScale = new Vector3(scale,scale,scale); 
		Vector2 size = guide.GetComponent<SpriteRenderer>().size;

		// delt shifts both points by a fraction of the sprite's rendered size, so for example
		// (0.4, -0.41) moves the hand 0.4 widths right and 0.41 heights down.
		begin = begin + new Vector3(delt.x*size.x ,delt.y*size.y);
		end = end + new Vector3(delt.x*size.x ,delt.y*size.y);
		
		if(clean){
			m_guidesList.Add(name,guide);
		}else{
			m_guidesListCommon.Add(name + count,guide);
		}

		guide.transform.position = begin;
		// One loop: wait 0.5 s, jump once to end over 1 s, wait 0.5 s, hide, wait 2.5 s, then show
		// and return to begin, about 4.5 s in all.
		Sequence seq = DOTween.Sequence();
		seq.AppendInterval(0.5f);
		seq.Append(guide.transform.DOJump(end,1f,1,1f));
		seq.AppendInterval(0.5f);
		seq.AppendCallback(()=>{
				guide.GetComponent<SpriteRenderer>().enabled = false;
		});
		seq.AppendInterval(2.5f);
		seq.AppendCallback(()=>{
				guide.GetComponent<SpriteRenderer>().enabled = true;
				guide.transform.position = begin;
			
		});
		if(delay > 0)
			seq.PrependInterval(delay);
		// -1 loops forever; the sequence only stops through a Remove method or RemoveAllGuides.
		seq.SetLoops(-1);
		if(clean){
			seq.SetId(name);
			m_sequenceList.Add(name,seq);
		}else{
			seq.SetId(name + count);
			m_sequenceList.Add(name + count,seq);
		}

	}

	/// <summary>
	/// Uses the cached "hand" sprite with a fixed offset so the fingertip rather than the sprite
	/// centre lands on begin and end.
	/// </summary>
	public void ShowGuideMove(Vector3 begin,Vector3 end,bool clean = true,float delay = 0){
		ShowGuideMove("hand",begin,end,clean,delay,1,1,new Vector2(0.4f,-0.41f));
	}

	/// <summary>
	/// 方向指示
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="clean">If set to <c>true</c> clean.</param>
	/// <param name="delay">Delay.</param>
	public void ShowGuideArrow(Vector3 pos,Direction direction = Direction.left,bool clean = true,float delay = 0){
		string name = "arrow_" + suf[(int)direction];
		if(clean){
			RemoveGuideArrow();
		}
		int count = GetGuideCount(name);

		GameObject guide = new GameObject(name);
		guide.AddComponent<SpriteRenderer>().sortingLayerName = "Guide";
		// worldPositionStays false keeps the local transform; the world position is then set
		// directly below.
		guide.transform.SetParent(this.transform,false);
		// Left and right share one sprite, as do up and down; flipping mirrors it for the opposite
		// direction.
		if(direction == Direction.left){
			guide.GetComponent<SpriteRenderer>().sprite = cacheSprite["arrow1"];
		}else if(direction == Direction.right){
			guide.GetComponent<SpriteRenderer>().sprite = cacheSprite["arrow1"];
			guide.GetComponent<SpriteRenderer>().flipX = true;
		}else if(direction == Direction.up){
			guide.GetComponent<SpriteRenderer>().sprite = cacheSprite["arrow2"];
		}else if(direction == Direction.down){
			guide.GetComponent<SpriteRenderer>().sprite = cacheSprite["arrow2"];
			guide.GetComponent<SpriteRenderer>().flipY = true;
		}
		if(clean){
			m_guidesList.Add(name,guide);
		}else{
			m_guidesListCommon.Add(name + count,guide);
		}
		guide.transform.position = pos;
		// One loop pulses the scale to 1.1 and back twice over 4 s, hides the arrow for 2.5 s,
		// then shows it again.
		Sequence seq = DOTween.Sequence();
		DOTween.useSafeMode = true;
		seq.Append(guide.transform.DOScale(1.1f,1).SetEase(Ease.OutSine));
		seq.Append(guide.transform.DOScale(1,1));
		seq.Append(guide.transform.DOScale(1.1f,1).SetEase(Ease.OutSine));
		seq.Append(guide.transform.DOScale(1,1));
		seq.AppendCallback(()=>{
				guide.GetComponent<SpriteRenderer>().enabled = false;
		});
		seq.AppendInterval(2.5f);
		seq.AppendCallback(()=>{
				guide.GetComponent<SpriteRenderer>().enabled = true;
				Debug.Log("===========ShowGuideTouch======" + seq.id);
		});
		if(delay > 0)
			seq.PrependInterval(delay);
		seq.SetLoops(-1);
		if(clean){
			seq.SetId(name);
			m_sequenceList.Add(name,seq);
		}else{
			seq.SetId(name + count);
			m_sequenceList.Add(name + count,seq);
		}

	}
	
	/// <summary>
	/// 显式指引
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="pos">按钮</param>
	/// <param name="clean">If set to <c>true</c> clean.</param>
	/// <param name="delay">Delay.</param>
	public void ShowGuideDisplay(string path,Vector3 pos,bool clean = true,float delay = 0f,Vector2 delt = new Vector2()){
		Debug.Log("========ShowGuideShake===" + delt);
		string name = "display";
		if(clean){
			RemoveGuideDisplay();
		}
		int count = GetGuideCount(name);
		
		GameObject guide = new GameObject(name);
		guide.AddComponent<SpriteRenderer>().sortingLayerName = "Guide";
		guide.transform.SetParent(this.transform);
		guide.GetComponent<SpriteRenderer>().sprite = cacheSprite[path];
		Color color = guide.GetComponent<SpriteRenderer>().color;
		// Starts fully transparent so the first fade-in is not preceded by a visible frame.
		color.a = 0;
		guide.GetComponent<SpriteRenderer>().color = color;
		Vector2 size = guide.GetComponent<SpriteRenderer>().size;
		pos = pos + new Vector3(delt.x*size.x ,delt.y*size.y);
		if(clean){
			m_guidesList.Add(name,guide);
		}else{
			m_guidesListCommon.Add(name + count,guide);
		}
		guide.transform.position = pos;
		// One loop: fade in over 0.3 s, hold 1 s, fade out over 0.3 s, wait 1 s, about 2.6 s in
		// all.
		Sequence seq = DOTween.Sequence();
		seq.Append(guide.GetComponent<SpriteRenderer>().DOFade(1,0.3f));
		seq.AppendInterval(1);
		seq.Append(guide.GetComponent<SpriteRenderer>().DOFade(0,0.3f));
		seq.AppendInterval(1);
		if(delay > 0)
			seq.PrependInterval(delay);
		seq.SetLoops(-1);
		if(clean){
			seq.SetId(name);
			m_sequenceList.Add(name,seq);
		}else{
			seq.SetId(name + count);
			m_sequenceList.Add(name + count,seq);
		}
		
	}

	public void ShowGuideTouch(Vector3 pos, bool clean = true,float delay = 0f){
		string name = "finger_touch";
		if(clean){
			RemoveGuideTouch();
		}
		int count = GetGuideCount(name);
		
		GameObject guide = new GameObject(name);
		guide.AddComponent<SpriteRenderer>().sortingLayerName = "Guide";
		guide.transform.SetParent(this.transform,false);
		guide.GetComponent<SpriteRenderer>().sprite = cacheSprite["hand"];
		if(clean){
			m_guidesList.Add(name,guide);
		}else{
			m_guidesListCommon.Add(name + count,guide);
		}
		Vector2 size = guide.GetComponent<SpriteRenderer>().size;
		// Subtracting (-0.4w, 0.41h) adds (0.4w, -0.41h), the same fingertip offset
		// ShowGuideMove's default overload uses.
		guide.transform.position = pos -  new Vector3(-0.4f*size.x ,0.41000003f*size.y);
		
		GameObject circle0 = new GameObject("circle_click0");
		circle0.AddComponent<SpriteRenderer>().sortingLayerName = "Guide";
		// Order -1 draws the circles behind the hand within the same sorting layer.
		circle0.GetComponent<SpriteRenderer>().sortingOrder = -1;
		circle0.transform.SetParent(guide.transform,false);
		// Each circle's local offset is the reverse of the hand's offset, so with an unscaled hand
		// the circles centre back on pos.
		circle0.transform.localPosition = new Vector3(-0.4f*size.x ,0.41000003f*size.y);
		circle0.GetComponent<SpriteRenderer>().sprite = cacheSprite["click0"];

		GameObject circle1 = new GameObject("circle_click1");
		circle1.AddComponent<SpriteRenderer>().sortingLayerName = "Guide";
		circle1.GetComponent<SpriteRenderer>().sortingOrder = -1;
		circle1.transform.SetParent(guide.transform,false);
		circle1.transform.localPosition = new Vector3(-0.4f*size.x ,0.41000003f*size.y);
		circle1.GetComponent<SpriteRenderer>().sprite = cacheSprite["click1"];

		GameObject circle2 = new GameObject("circle_click2");
		circle2.AddComponent<SpriteRenderer>().sortingLayerName = "Guide";
		circle2.GetComponent<SpriteRenderer>().sortingOrder = -1;
		circle2.transform.SetParent(guide.transform,false);
		circle2.transform.localPosition = new Vector3(-0.4f*size.x ,0.41000003f*size.y);
		circle2.GetComponent<SpriteRenderer>().sprite = cacheSprite["click2"];

		// One loop shows the hand, turns the three circles on one by one every 0.5 s, turns them
		// off in the same order, hides the hand after 3.5 s and waits 2.5 s, about 6 s in all.
		Sequence seq = DOTween.Sequence();
		DOTween.useSafeMode = true;
		seq.AppendCallback(()=>{
				guide.GetComponent<SpriteRenderer>().enabled = true;
				circle0.GetComponent<SpriteRenderer>().enabled = false;
				circle1.GetComponent<SpriteRenderer>().enabled = false;
				circle2.GetComponent<SpriteRenderer>().enabled = false;
		});
		seq.AppendInterval(0.5f);
		seq.AppendCallback(()=>{
				circle0.GetComponent<SpriteRenderer>().enabled = true;
		});

		seq.AppendInterval(0.5f);
		seq.AppendCallback(()=>{
				circle1.GetComponent<SpriteRenderer>().enabled = true;
		});

		seq.AppendInterval(0.5f);
		seq.AppendCallback(()=>{
				circle2.GetComponent<SpriteRenderer>().enabled = true;
		});

		seq.AppendInterval(0.5f);
		seq.AppendCallback(()=>{
				circle0.GetComponent<SpriteRenderer>().enabled = false;
		});

		seq.AppendInterval(0.5f);
		seq.AppendCallback(()=>{
				circle1.GetComponent<SpriteRenderer>().enabled = false;
		});

		seq.AppendInterval(0.5f);
		seq.AppendCallback(()=>{
				circle2.GetComponent<SpriteRenderer>().enabled = false;
		});

		seq.AppendInterval(0.5f);
		seq.AppendCallback(()=>{
				guide.GetComponent<SpriteRenderer>().enabled = false;
		});
		seq.AppendInterval(2.5f);
		if(delay > 0)
			seq.PrependInterval(delay);

		seq.SetLoops(-1);
		if(clean){
			seq.SetId(name);
			m_sequenceList.Add(name,seq);
		}else{
			seq.SetId(name + count);
			m_sequenceList.Add(name + count,seq);
		}
	}

	public void ShowGuideClick(Vector3 pos,bool clean = true,float delay = 0){
		string name = "finger_click";
		
		if(clean){
			RemoveGuideClick();
		}
		int count = GetGuideCount(name);
		
		GameObject guide = new GameObject(name);
		guide.AddComponent<SpriteRenderer>().sortingLayerName = "Guide";
		guide.transform.SetParent(this.transform);
		// Throws KeyNotFoundException unless "finger3_1" and "click" were loaded with LoadTexture
		// first.
		guide.GetComponent<SpriteRenderer>().sprite = cacheSprite["finger3_1"];

		GameObject circle = new GameObject("circle");
		circle.AddComponent<SpriteRenderer>().sortingLayerName = "Guide";
		circle.GetComponent<SpriteRenderer>().sortingOrder = -1;
		circle.transform.SetParent(guide.transform,false);
		circle.transform.localPosition = new Vector3(-0.2f,-0.5f);
		circle.GetComponent<SpriteRenderer>().sprite = cacheSprite["click"];

		if(clean){
			m_guidesList.Add(name,guide);
		}else{
			m_guidesListCommon.Add(name + count,guide);
		}
		guide.transform.position = pos;

		// AnimationHelp swaps the hand's frames between the two named sprites, 0.3 being passed as
		// its timing value.
		AnimationHelp animation = guide.AddComponent<AnimationHelp>();
		string[] animationNames = new string[]{"finger3_1","finger3_2"};
		animation.SetDatas(animationNames,AnimationHelp.ResourceType.Resources,0.3f,false,false);

		// The circle starts invisible and at 0.1 scale; the sequence grows and fades it in after
		// the finger frames start.
		Color color = circle.GetComponent<SpriteRenderer>().color;
		color.a = 0;
		circle.GetComponent<SpriteRenderer>().color = color;
		circle.transform.localScale = new Vector3(0.1f,0.1f,0.1f);

		// One loop: start the finger animation, wait 0.6 s, fade and scale the circle up together
		// over 0.2 s, hold 2 s, hide and reset, wait 2.5 s, about 5.3 s in all.
		Sequence seq = DOTween.Sequence();
		DOTween.useSafeMode = true;
		seq.AppendCallback(()=>{
				animation.PlayAnimation();
		});

		seq.AppendInterval(0.6f);
		seq.Append(circle.GetComponent<SpriteRenderer>().DOFade(1 ,0.2f));
		// Join runs the scale alongside the preceding fade, not after it.
		seq.Join(circle.transform.DOScale(1,0.2f));
		seq.AppendInterval(2);

		seq.AppendCallback(()=>{
				guide.GetComponent<SpriteRenderer>().enabled = false;
				// The lambda captured the local color, so it resets alpha to 0 and reapplies it
				// for the next loop.
				color.a = 0;
				circle.GetComponent<SpriteRenderer>().color = color;
				circle.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		});
		seq.AppendInterval(2.5f);
		seq.AppendCallback(()=>{
			guide.GetComponent<SpriteRenderer>().enabled = true;
			guide.transform.position = pos;
		});
		if(delay > 0)
			seq.PrependInterval(delay);

		seq.SetLoops(-1);
		if(clean){
			seq.SetId(name);
			m_sequenceList.Add(name,seq);
		}else{
			seq.SetId(name + count);
			m_sequenceList.Add(name + count,seq);
		}
	}

	/// <summary>
	/// Every guide is parented to this object, so destroying all children removes hints from both
	/// dictionaries at once.
	/// </summary>
	public void RemoveAllGuides(){
		if(m_sequenceList.Keys.Count > 0){
			foreach(var node in m_sequenceList){
				string key = node.Key;
				Debug.Log("=====Kill======" + key);
				Sequence seq = node.Value;
				seq.Kill();
			}
		}
		m_sequenceList.Clear();
		Debug.Log("========RemoveAllGuides===");

		// Destroy is deferred until the frame ends, so the children stay in the hierarchy while
		// this loop runs.
		foreach(Transform child in this.transform){
			Destroy(child.gameObject);
		}

		m_guidesList.Clear();
		m_guidesListCommon.Clear();
		Debug.Log("========RemoveAllGuides  finish===");
	}

	/// <summary>
	/// Clears the texture cache before destroying the singleton object; a later Instance access
	/// then creates a fresh one.
	/// </summary>
	public void Destroy(){
		cacheTexture2D.Clear();
		Destroy(this.gameObject);
	}
}
