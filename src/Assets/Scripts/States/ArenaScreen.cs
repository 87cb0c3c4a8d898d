using UnityEngine;

// On an ad wall (StateManager.adWall): when its object is switched on it rises by moveHeight into the place
// it was put; StartMoving(false) sinks it back down and switches the object off when it is down.
[System.Serializable]
public class ArenaScreen : MonoBehaviour {
	public float moveHeight = 3.0f;
	public float speed = 4.0f;

	private Vector3 shownPosition;
	private bool up;

	public virtual void Awake() {
		shownPosition = transform.localPosition;
	}

	public virtual void OnEnable() {
		transform.localPosition = shownPosition - Vector3.up * moveHeight;
		StartMoving(true);
	}

	public virtual void StartMoving(bool up) {
		this.up = up;
	}

	public virtual void Update() {
		Vector3 target = up ? shownPosition : shownPosition - Vector3.up * moveHeight;
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed * Time.deltaTime);
		if (!up && (transform.localPosition - target).magnitude < 0.001f)
			gameObject.SetActiveRecursively(false);
	}
}
