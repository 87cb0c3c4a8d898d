/*
 * Plays a nine-second splash: the publisher logo, then two developer logos, each fading on a timer
 * driven by Update and drawn in OnGUI. Start loads or resets the basic settings and applies the
 * storage and low-end flags. While the splash runs, the camera renders nothing and copies the main
 * camera's pose. When the timer runs out, the player settings are loaded, the object is destroyed
 * and StateManager is enabled.
 */
using UnityEngine;

[System.Serializable]
public class SplashSequence : MonoBehaviour {
	/// <summary>
	/// Seconds left in the splash; every phase below depends on this countdown.
	/// </summary>
	private float splashSequenceLength = 9;
	private bool splashesShown = false;
	
	//All the logos
	public Texture publisherLogo, developerLogo, developerLogo2;
	public Texture blackPixel;
	
	
	private float P_WIDTH, P_HEIGHT, D_WIDTH, D_HEIGHT, D2_WIDTH, D2_HEIGHT;
	private int S_WIDTH, S_HEIGHT;
	private bool showPublisherLogo = true, showDeveloperLogo;
	
	//global alpha for when loading ends
	private float globalFade = 1, localFade;
	
	private Transform myCameraTransform;
	private float neonAlpha = 0;
	
	private bool cameFromAwake = false;
	
	public void  Awake (){
		if(Application.platform == RuntimePlatform.Android)
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
		
				
		S_WIDTH = Screen.width;
		S_HEIGHT = Screen.height;
		
		// Each logo is a square half the screen width wide.
		P_WIDTH = S_WIDTH * 0.5f;
		P_HEIGHT = P_WIDTH;
		
		D_WIDTH = S_WIDTH * 0.5f;
		D_HEIGHT = D_WIDTH;
		
		D2_WIDTH = S_WIDTH * 0.5f;
		D2_HEIGHT = D2_WIDTH;
	}
	
	// Use this for initialization
	public void  Start (){
		// If loading fails, defaults are reset and saved so that mySettings holds valid values.
		if (BasicSettings.Load() == false){
			BasicSettings.Reset();
			BasicSettings.Save();		
		}
		
		
		// Setting 1 picks local storage (0) or cloud (1). Setting 2 at 0 flags a low-end device,
		// which stops pickups such as Coin from spawning particles.
		if(BasicSettings.mySettings[1] == 0){
			iCloudManager.forceLocal = true;
			P31Prefs.manualOverride = true;
		}
		else if(BasicSettings.mySettings[1] == 1){ 
			iCloudManager.forceLocal = false;
			P31Prefs.manualOverride = false;
		}
		if (BasicSettings.mySettings[2] == 0)
			StateManager.instance.crappyDevice = true;
		
				
		myCameraTransform = GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera)).transform; 
		
		StateManager.instance.InitStateManager();
		
		
		
		// No layers are drawn until DrawDeveloperLogo switches the mask.
		camera.cullingMask = 0;
	}
	
	// Update is called once per frame
	public void  Update (){
		
		transform.camera.transform.position = myCameraTransform.position;
		transform.camera.transform.rotation = myCameraTransform.rotation;
		
		
		
		//sequence logic
		if(! splashesShown) {
			if (splashSequenceLength > 0){
				splashSequenceLength -= Time.deltaTime;
				
				//draw publisher
				if (splashSequenceLength > 5){
					showPublisherLogo = true;
					showDeveloperLogo = false;
					
					if(splashSequenceLength > 8){
						localFade = Mathf.Min(1, 9 - splashSequenceLength);
					}
					else if(splashSequenceLength < 6){
						localFade = Mathf.Max(0, -5 + splashSequenceLength);
					}
				}
				else{
					showPublisherLogo = false;
					showDeveloperLogo = true;
					
					// Developer phase: the fade-in runs from 5 to 4 seconds. From 4 to 2 the
					// second logo rises at 0.75 per second. Below 2 the first logo vanishes and
					// the second fades from 1 at 2 seconds to 0 at 1.
					if(splashSequenceLength > 4){
						localFade = Mathf.Min(1, 5 - splashSequenceLength);
						neonAlpha = 0;
					}
					else if(splashSequenceLength < 2) {
						
						neonAlpha = Mathf.Max(0, -1 + splashSequenceLength);
						localFade = 0;
						
					}
					
					else
						neonAlpha = Mathf.Min(1, neonAlpha + Time.deltaTime * 0.75f);
					
				}
				
				
			}
			else{
				// Destroy is deferred to the end of the frame, so the StateManager line below
				// still runs.
				splashesShown = true;
				StateManager.instance.LoadPlayerSettings();
				Destroy(gameObject);
				
				StateManager.instance.enabled = true;
			}
		}
		
		// The black overlay fades over the final second, for example alpha 0.4 with 0.4 seconds
		// left; negative remaining time clamps to 0.
		globalFade = Mathf.Max(0, Mathf.Min(1, splashSequenceLength));
	}
	
	public void  OnGUI (){
		Color guiColor = GUI.color;
		guiColor.a = globalFade;
		GUI.color = guiColor;
		
		GUI.DrawTexture(new Rect(0,0,S_WIDTH,S_HEIGHT), blackPixel);
		
		if (showPublisherLogo)
			DrawPublisherLogo();
		else if (showDeveloperLogo)
			DrawDeveloperLogo();
	}
	
	public virtual void  DrawPublisherLogo (){
		Color guiColor = GUI.color;
		guiColor.a = localFade;
		GUI.color = guiColor;
		GUI.DrawTexture(new Rect(S_WIDTH * 0.5f - P_WIDTH * 0.5f, S_HEIGHT * 0.5f - P_HEIGHT * 0.5f, P_WIDTH, P_HEIGHT), publisherLogo);
	}
	
	public virtual void  DrawDeveloperLogo (){
		Color guiColor = GUI.color;
		guiColor.a = localFade;
		GUI.color = guiColor;
		GUI.DrawTexture(new Rect(S_WIDTH * 0.5f - D_WIDTH * 0.5f, S_HEIGHT * 0.5f - D_HEIGHT * 0.5f, D_WIDTH, D_HEIGHT), developerLogo);
		
		guiColor = GUI.color;
		guiColor.a = neonAlpha;
		GUI.color = guiColor;
		GUI.DrawTexture(new Rect(S_WIDTH * 0.5f - D2_WIDTH * 0.5f, S_HEIGHT * 0.5f - D2_HEIGHT * 0.5f, D2_WIDTH, D2_HEIGHT), developerLogo2);
		
		// Once the first logo's alpha reaches 0, the camera renders layer 0 (mask 1), so the scene
		// appears behind the fading overlay.
		if (localFade <= 0)
			if (camera.cullingMask != 1) {
			camera.cullingMask = 1;
		}
		
		
	}
}
