/*
 * Declares an empty serializable MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MenuLevelbarController : MonoBehaviour {
	public DelayedTextPrint levelTextMesh;
	private Material myMaterial;
	private Transform myTransform;
	private Transform myParent;
	private float targetSize;
	
	public virtual void Start () {	
		myMaterial = renderer.material;
		myTransform = transform;
		myParent = transform.parent.transform;
		
		Vector2 textureScale = myMaterial.mainTextureScale;
		textureScale.x = 0;
		myMaterial.mainTextureScale = textureScale;
		Vector3 barScale = myTransform.localScale;
		barScale.x = myMaterial.mainTextureScale.x;
		myTransform.localScale = barScale;
		Vector3 barPosition = myTransform.localPosition;
		barPosition.y = myParent.localScale.x * 3;
		myTransform.localPosition = barPosition;

		// Expand bar or show level up animation
		levelTextMesh.SetText("Level " + PlayerWrapper.getCurrentLevel());
		// For example, progression 3 with step 10 gives 0.3; a zero step gives infinity or NaN.
		targetSize = UnityBuiltins.parseFloat(((float)PlayerWrapper.getLevelProgression()))/UnityBuiltins.parseFloat(PlayerWrapper.getLevelUpStep());
		float s = targetSize;
		
		// Smoothly set bar
		textureScale = myMaterial.mainTextureScale;
		textureScale.x = s;
		myMaterial.mainTextureScale = textureScale;
		barScale = myTransform.localScale;
		barScale.x = s;
		myTransform.localScale = barScale;
		barPosition = myTransform.localPosition;
		// Each unit of width lowers the bar by 2; parent x-scale 1 and s 0.3 give y = 2.4.
		barPosition.y = myParent.localScale.x * 3 - s * 2;
		myTransform.localPosition = barPosition;
	}
}
