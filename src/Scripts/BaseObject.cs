using UnityEngine;

/// <summary>
/// 基类物体
/// </summary>
public class BaseObject : MonoBehaviour
{
    /// <summary>
    /// Hides Component's string tag for code that uses a BaseObject reference.
    /// </summary>
    public int tag = 0;
    public int flag = 0;
    public string type = string.Empty;     //key

    // Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
