/*
 * Post-processing ripple. Each left mouse press stores the click's normalized screen position and
 * the current time. Every rendered frame then hands the shader the wave distance, (now minus
 * start) times waveSpeed, together with the tuning fields, and blits the source to the destination
 * through the material. Example: 2 seconds after a click at the default speed 0.3, _curWaveDis is
 * 0.6.
 */
using UnityEngine;
using UnityEngine.UI;
public class WaterWaveEffect : PostEffectBase {
	//水波传播的速度
	public float waveSpeed = 0.3f;
	//水波的宽度
	public float waveWidth = 0.3f;
	//滤镜（距离）
	public float distanceFactor = 60.0f;
	//滤镜（时间）
	public float timeFactor = -30.0f;
	//滤镜（两个相加）
	public float totalFactor = 1.0f;
	//水波中心点的位置
	private Vector4 startPos = new Vector4(0.5f,0.5f,0,0);
	//当前播放水波动画的进度时间
	private float waveStartTime;
	
	public RawImage img;

	private RenderTexture _rt;


	
	void Start () {
		_rt = new RenderTexture (300, 300, 0);
	}

	//摄像机渲染结束调用的方法   过滤、转移摄像机渲染的结果到屏幕上之前调用
	void OnRenderImage(RenderTexture source , RenderTexture destination)
	{
		float curWaveDis = (Time.time - waveStartTime) * waveSpeed;
		_Material.SetFloat("_distanceFactor", distanceFactor);
		_Material.SetFloat("_timeFactor", timeFactor);
		_Material.SetFloat("_totalFactor", totalFactor);
		_Material.SetFloat("_waveWidth", waveWidth);
		_Material.SetFloat("_curWaveDis", curWaveDis);
		_Material.SetVector("_startPos", startPos);

		Graphics.Blit (source, destination, _Material);
	}
	
	void Update()
	{
		//当用户点击屏幕后，开始执行一次水波动画
		//检测到用户点击屏幕后，重置参数
		if(Input.GetMouseButtonDown(0))
		{
			Vector2 screenPos = Input.mousePosition;
			// Dividing by screen size gives 0 to 1 coordinates; a click at (384, 568) on a 768 by
			// 1136 screen gives (0.5, 0.5), the same as the default centre.
			startPos = new Vector4(screenPos.x/Screen.width,screenPos.y/Screen.height,0,0);
			waveStartTime = Time.time;
			Debug.Log ("执行了一次渲染！！！！！！"+_Material);
		}
	}



}
