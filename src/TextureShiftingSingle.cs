/*
 * Scrolls this object's main texture diagonally over time, using a material fetched once in Awake.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class TextureShiftingSingle : MonoBehaviour
{
	public float scrollSpeedx;
	
	public float scrollSpeedy;
	
	private Material myMaterial;
	
	public TextureShiftingSingle()
	{
		this.scrollSpeedx = 0.5f;
		this.scrollSpeedy = 0.5f;
	}
	
	public virtual void Awake()
	{
		// Renderer.material returns a per-renderer copy, so other objects sharing the material
		// don't scroll.
		this.myMaterial = this.renderer.material;
	}
	
	public virtual void Update()
	{
		// The offset comes from total elapsed time rather than summed deltas, so 4 seconds at 0.5
		// gives 2.
		float offsetx = Time.time * this.scrollSpeedx;
		float offsety = Time.time * this.scrollSpeedy;
		this.myMaterial.mainTextureOffset = new Vector2(offsetx, offsety);
	}
	
	public virtual void Main()
	{
	}
}
