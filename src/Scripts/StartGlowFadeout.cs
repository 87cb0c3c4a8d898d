/*
 * Pulses the renderer's _TintColor brightness for about two seconds, then Update hands every later
 * frame to Kill, which fades alpha by frame time and destroys the object at zero.
 */
using UnityEngine;

[System.Serializable]
public class StartGlowFadeout : MonoBehaviour
{
	private float myAlpha;
	private float timeSinceStart;
	
	private bool kill;
	
	public  void Awake (){
		
		this.renderer.material.SetColor("_TintColor", new Color(1,1,1,this.myAlpha));
		this.renderer.enabled = true;		
	}

	public  void Update (){
		if(!this.kill)
		{
			// The absolute sine times 0.5 keeps alpha between 0 and 0.5.
			this.myAlpha = Mathf.Sin(this.timeSinceStart)*0.5f;
			if(this.myAlpha < 0 )
				this.myAlpha = -this.myAlpha;

			this.timeSinceStart += Time.deltaTime*4;
			
			this.renderer.material.SetColor("_TintColor", new Color(this.myAlpha,this.myAlpha,this.myAlpha,this.myAlpha));
			
			// Time advances four units per second, so this ends the pulse after about two seconds.
			if (this.timeSinceStart > 8f)
				this.Kill();
		}
		
		else
		{
			this.Kill();
		}
		
	}
	
	public  void Kill (){
		
		if (!this.kill)
		{
			this.kill =  true;
		}
		
		this.renderer.material.SetColor("_TintColor", new Color(this.myAlpha,this.myAlpha,this.myAlpha,this.myAlpha));
		
		this.myAlpha -= Time.deltaTime;
		
		if (this.myAlpha <= 0)
			Destroy( this.gameObject );
	}
}
