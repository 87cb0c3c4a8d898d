/*
 * Shows the player's play credits as a battery. The material shows a tenth of the texture height,
 * its vertical offset follows the credit count every frame, and removalLocator moves to match.
 * When credits drop outside a rematch, Update spawns a removal effect at the locator, parented to
 * the main camera. IsUserLevels swaps the battery for a text notice.
 */
using UnityEngine;

[System.Serializable]
public class BatteryController : MonoBehaviour {

	public virtual void Awake() {
		myMaterial = renderer.material;
		Vector2 scale = myMaterial.mainTextureScale;
		scale.y = 0.1f;
		myMaterial.mainTextureScale = scale;
		
		// Example: 5 credits give an offset of 0.4545.
		float step = stepSize * PlayerWrapper.getPlayCredits();
		
		Vector2 offset = myMaterial.mainTextureOffset;
		offset.y = step;
		myMaterial.mainTextureOffset = offset;
		
		((TextMesh)userMenuText.GetComponent(typeof(TextMesh))).text = "Battery not\nneeded in\nuser tables!";
		((Renderer)userMenuText.GetComponent(typeof(Renderer))).enabled = false;
		renderer.enabled = true;
		
		// The locator height drops by moveStep for each credit below 10.
		float stepmove = 0.5485682f - moveStep * (10 -PlayerWrapper.getPlayCredits());
		Vector3 locatorPosition = removalLocator.localPosition;
		locatorPosition.y = stepmove;
		removalLocator.localPosition = locatorPosition;
		
		previousCredits = PlayerWrapper.getPlayCredits();
	}
	private Material myMaterial = null;
	public virtual void Update() {
		if(previousCredits != PlayerWrapper.getPlayCredits()) {
			// A rise in credits, or a drop during a rematch, only updates the stored count and
			// shows no effect.
			if(previousCredits > PlayerWrapper.getPlayCredits() && !GameHud.instance.isRematch) {//if you press menu button when losing for example
				previousCredits =  PlayerWrapper.getPlayCredits();
				DropEffect();
			} else {
				previousCredits =  PlayerWrapper.getPlayCredits();
			}
			
			float stepmove = 0.5485682f - moveStep * (10 -PlayerWrapper.getPlayCredits());
			Vector3 locatorPosition = removalLocator.localPosition;
			locatorPosition.y = stepmove;
			removalLocator.localPosition = locatorPosition;
			
		}
		
		float step = stepSize * PlayerWrapper.getPlayCredits();
		Vector2 offset = myMaterial.mainTextureOffset;
		offset.y = step;
		myMaterial.mainTextureOffset = offset;
	}
	private float stepSize = 0.0909f;

	public UnityEngine.GameObject userMenuText = null;

	public Transform removalLocator = null;
	private float moveStep = 0.1238863f;
	private int previousCredits;

	public virtual void DropEffect() {
		GameObject effect = (GameObject)Instantiate(removalEffect, removalLocator.position, removalLocator.rotation);
		// Parenting to the camera makes the effect move with the camera.
		effect.transform.parent = Camera.mainCamera.transform;
	}
	public GameObject removalEffect = null;

	public virtual void IsUserLevels(bool really) {
		renderer.enabled = !really;
		((Renderer)userMenuText.GetComponent(typeof(Renderer))).enabled = really;
	}

	public virtual void Main() {
		
	}
}
