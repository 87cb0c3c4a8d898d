/*
 * Scrolls the water texture over time. It also eases the tint toward black during game or editor
 * states, and toward translucent grey elsewhere.
 */
using UnityEngine;

[System.Serializable]
public class TextureShiftingTint : MonoBehaviour {


	public virtual void Update() {
		
		// Lerping by five times the frame time moves the tint a share of the remaining gap each
		// frame, so it approaches the target smoothly.
		float lerpAmount = Time.deltaTime * 5;
		
		if(StateManager.instance.GetCurrentStateType() == typeof(GameState) || StateManager.instance.GetCurrentStateType() == typeof(EditorState) ) {			
			waterObject.renderer.material.SetColor("_TintColor", Color.Lerp(waterObject.renderer.material.GetColor("_TintColor"),Color.black,  lerpAmount ) );
			
		} else {
			waterObject.renderer.material.SetColor("_TintColor", Color.Lerp(waterObject.renderer.material.GetColor("_TintColor"),new Color(0.5f, 0.5f, 0.5f, 0.3f),  lerpAmount ) );
		}
		
		float offsetX = Time.time * scrollSpeedx;
		float offsetY = Time.time * scrollSpeedy;
		waterObject.renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
	}

	public UnityEngine.GameObject waterObject = null;
	public float scrollSpeedx= 0.5f;
	public float scrollSpeedy= 0.5f;
	public TextureShiftingTint() {
		scrollSpeedx = 0.5f;
		scrollSpeedy = 0.5f;
	}
}
