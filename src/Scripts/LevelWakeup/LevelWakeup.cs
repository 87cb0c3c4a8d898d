/*
 * Reveals a level surface with a fade. Once myInit has run, Update waits 1.5 s, then raises the
 * fading material's alpha by deltaTime each frame until it reaches 1, which takes about a second.
 * It then enables the final surface, destroys the grid and fading objects, and removes this
 * component. SkipEffects reaches the same end state at once.
 */
using UnityEngine;

[System.Serializable]
public class LevelWakeup : MonoBehaviour {
	
	public GameObject griddySurface;
	public GameObject fadingSurface;
	public GameObject finalSurface;

	private bool beginEffects;
	
	private Material fadingMaterial;
	private float fadingAlpha;
	
	private float startDelay = 1.5f;
	
	private bool initialized;
	
	private bool skipEffects;
	public void SkipEffects()
	{
		skipEffects = true;
			
		finalSurface.renderer.enabled=true;
		
		// destroy meshes
		if(griddySurface)
			GameObject.Destroy(griddySurface);
		if(fadingSurface)
			GameObject.Destroy(fadingSurface);
		
		GameObject.Destroy(this);
	}
	
	
	public void myInit()
	{
		beginEffects = true;
		
		fadingMaterial = fadingSurface.renderer.material;
		initialized=true;
	}

	public void Update()
	{
		if(!skipEffects && initialized )
		{
			if ( beginEffects ) BeginEffects();
			// Once BeginEffects clears the flag, the component removes itself on that same frame.
			if ( !beginEffects ) Destroy(this);
		}
	}
	
	
	private void BeginEffects()
	{
		//small delay before the fading begins
		if( startDelay > 0 )
			startDelay -= Time.deltaTime;
		else
		{
			//fade to the final surface according to time since initialization
			if( fadingAlpha < 1.0f)
			{
				fadingAlpha+= Time.deltaTime;
				
				Color color = fadingMaterial.color;
				color.a = fadingAlpha;
				
				fadingMaterial.color = color;
				
			}
			else
			{
				finalSurface.renderer.enabled=true;
				
				// destroy meshes
				if(griddySurface)
					GameObject.Destroy(griddySurface);
				if(fadingSurface)
					GameObject.Destroy(fadingSurface);
				
				
				//end
				beginEffects = false;
			}
		
		
		}
	}
}
