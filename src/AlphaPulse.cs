/*
 * Animates this object's material tint every frame. Red, green and blue ping-pong between 0 and 1
 * at different speeds, while alpha ping-pongs only between 0 and 0.07, so the hue keeps shifting
 * under a faint alpha.
 */
using UnityEngine;

[System.Serializable]
public class AlphaPulse : MonoBehaviour {
	
	private Material myMaterial;
	private float[] theValue;
	
	public AlphaPulse()
	{
		this.theValue = new float[4];
    }
	
	public virtual void Awake () {
		this.myMaterial = ((Renderer) this.GetComponent(typeof(Renderer))).material;
		myMaterial.SetColor("_TintColor", new Color(0,0,1,0));
	}
	
	public virtual void Update () {
		
		this.theValue[0] = Mathf.PingPong(Time.time * 0.15f, 1.0f);
		this.theValue[1] = Mathf.PingPong(Time.time * 0.2f, 1.0f);
		this.theValue[2] = Mathf.PingPong(Time.time * 0.3f, 1.0f);
		// Example: at Time.time = 1 the input is 0.1, which passes 0.07 by 0.03 and bounces back,
		// giving an alpha of 0.04.
		this.theValue[3] = Mathf.PingPong(Time.time * 0.1f, 0.07f);
		
		myMaterial.SetColor("_TintColor", new Color(theValue[0],theValue[1],theValue[2],theValue[3]));
	}
}
