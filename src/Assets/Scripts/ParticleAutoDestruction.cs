using UnityEngine;

public class ParticleAutoDestruction : MonoBehaviour
{
	
	private ParticleSystem[] particleSystems;
	
	// Use this for initialization
	void Start () 
	{
		particleSystems = GetComponentsInChildren<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The object is destroyed once every child system has stopped. If no systems were found,
		// allStop stays true and destruction happens on the first Update.
		var allStop = true;
		foreach(var particle in particleSystems)
		{
			if(particle.isStopped == false) allStop = false;
		}
		if(allStop)
		{
			Destroy(this.gameObject);
		}
	}
}
