/*
 * Drives one pinball flipper by setting the target angle of its hinge-joint spring on every
 * physics step. The target is +flipperForce while this flipper's GameHud.flippers slot is pressed
 * and -flipperForce otherwise, or at rest in editor mode. DetectPosition works out that slot, the
 * invert sign and the player from where the grandparent sits. flipperForce is 130 when
 * StateManager flags crappyDevice and 75 otherwise.
 */
using UnityEngine;

[System.Serializable]
public class FlipperLogic : MonoBehaviour {
	public Renderer flipperRenderer;
	public Texture flipperTextureP1;
	public Texture flipperTextureP2;
	public bool invert = false;
	public FlipperPosition position;
	private int flipperForce = 75;
	private PlayerType player = PlayerType.UNKNOWN;
	private bool up = false;
	private Material flipperMaterial;

	[System.NonSerialized]
	public static bool aiBump = false;
		
	public virtual void Start () {
		// Lifts the angular speed cap so only the hinge spring limits how fast the flipper swings.
		rigidbody.maxAngularVelocity = Mathf.Infinity;
		DetectPosition ();
	}

	public virtual void OnActivate () {
		DetectPosition ();
		
		// set device power
		if (StateManager.instance.crappyDevice) {
			flipperForce = 130;
		}
		else {
			flipperForce = 75;
		}
	}

	public virtual void OnEnable () {
		// Enabling and disabling both put the flipper back at its parent's origin, unrotated.
		transform.localPosition = new Vector3 (0, 0, 0);
		transform.localRotation = Quaternion.identity;

		// set device power
		if (StateManager.instance.crappyDevice) {
			flipperForce = 130;
		}
		else {
			flipperForce = 75;
		}
	}

	public virtual void OnDisable () {
		transform.localPosition = new Vector3 (0, 0, 0);
		transform.localRotation = Quaternion.identity;
	}

	public virtual void FixedUpdate () {
		if (EditorHud.editorEnabled) {
			// In editor mode the side is detected again on every step, because the flipper can be
			// moved while it runs, and the spring holds it at rest.
			DetectPosition ();
			JointSpring spring = rigidbody.hingeJoint.spring;
			spring.targetPosition = -this.flipperForce * (invert ? -1 : 1);
			rigidbody.hingeJoint.spring = spring;
		} else if (GameHud.flippers [(int)position]) {
			JointSpring spring = rigidbody.hingeJoint.spring;
			// invert mirrors the sign for the other side: with force 75 and invert true, a press
			// targets -75 and a release targets +75.
			spring.targetPosition = this.flipperForce * (invert ? -1 : 1);
			rigidbody.hingeJoint.spring = spring;
			if (!up) {
				up = true;
			}
		} else {
			JointSpring spring = rigidbody.hingeJoint.spring;
			spring.targetPosition = -this.flipperForce * (invert ? -1 : 1);
			rigidbody.hingeJoint.spring = spring;
			up = false;	
		}
	}

	private void DetectPosition () {
		var pos = transform.parent.parent.localPosition;
		var angles = transform.parent.localRotation;

		// A negative local z on the grandparent puts the flipper on player one's side.
		if (pos.z < 0) {
			// A parent yaw of 0 gives cos 1, so a player-one flipper is inverted and left; a yaw
			// of 180 gives cos -1, so it is right. Player two uses the opposite test.
			invert = Mathf.Cos (angles.eulerAngles.y * Mathf.Deg2Rad) > 0;
			position = invert ? FlipperPosition.P1_LEFT : FlipperPosition.P1_RIGHT;
		} else {
			invert = Mathf.Cos (angles.eulerAngles.y * Mathf.Deg2Rad) < 0;
			position = invert ? FlipperPosition.P2_LEFT : FlipperPosition.P2_RIGHT;
		}
		
		// Flipper Editor animation collider rotation
		float jointAngle = gameObject.transform.parent.parent.Find("Object").Find("Joint").rotation.eulerAngles.y;
		Quaternion editorFlipper = gameObject.transform.parent.parent.Find("EditorCollision").transform.rotation;
		Vector3 angleEditorFlipper = editorFlipper.eulerAngles;
		angleEditorFlipper.y = jointAngle;
		editorFlipper.eulerAngles = angleEditorFlipper;
		gameObject.transform.parent.parent.Find("EditorCollision").transform.rotation = editorFlipper;
		// End Flipper Editor animation collider rotation

		if (position == FlipperPosition.P1_LEFT || position == FlipperPosition.P1_RIGHT) {
			player = PlayerType.P1;
		} else if (position == FlipperPosition.P2_LEFT || position == FlipperPosition.P2_RIGHT) {
			player = PlayerType.P2;
		}
	}
}
