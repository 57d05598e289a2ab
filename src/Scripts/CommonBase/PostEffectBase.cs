/*
 * Lazily creates one material from the assigned shader on the first read of _Material and reuses
 * it afterwards. The material stays null while the shader is missing or unsupported, so each later
 * read tries again. ExecuteInEditMode lets subclasses run in the editor too.
 */
using UnityEngine;
[ExecuteInEditMode]
public class PostEffectBase : MonoBehaviour {
	public Shader shader;
	private Material _material;
	
	public Material _Material
	{
		get
		{
			if(_material == null)
			{
				_material = GenerateMaterial(shader);
			}
			return _material;
		}
	}
	
	protected Material GenerateMaterial(Shader shader)
	{
		if(shader == null)
		{
			return null;
		}
		
		if(!shader.isSupported)
		{
			return null;
		}
		
		Material m = new Material(shader);
		// DontSave keeps this runtime-created material from being saved with the scene.
		m.hideFlags = HideFlags.DontSave;
		
		if(m)
		{
			return m;
		}
		
		return null;
	}
}
