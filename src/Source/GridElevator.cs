using UnityEngine;

// On the main grid: StartMoving(true) lifts it by liftHeight above where it was placed, StartMoving(false) lowers it back.
[System.Serializable]
public class GridElevator : MonoBehaviour {
	public float liftHeight = 2.0f;
	public float speed = 3.0f;

	private Vector3 downPosition;
	private Vector3 targetPosition;

	public virtual void Awake() {
		downPosition = transform.localPosition;
		targetPosition = downPosition;
	}

	public virtual void StartMoving(bool up) {
		targetPosition = up ? downPosition + Vector3.up * liftHeight : downPosition;
	}

	public virtual void Update() {
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPosition, speed * Time.deltaTime);
	}
}
