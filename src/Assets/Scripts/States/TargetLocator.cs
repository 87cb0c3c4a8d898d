using UnityEngine;

// On the main camera: moves the camera toward the locator it was given (position and rotation) and keeps it there,
// snapping onto it when close; IsReady() once it has arrived (also when no locator was given).
[System.Serializable]
public class TargetLocator : MonoBehaviour {
	public float speed = 4.0f;
	public float snapDistance = 0.02f;
	public float snapAngle = 0.5f;

	private Transform target;
	private bool ready = true;

	public virtual void SetLocator(Transform locator) {
		target = locator;
		ready = !target;
	}

	public virtual bool IsReady() {
		return ready;
	}

	public virtual void Update() {
		if (!target)
			return;
		float step = Mathf.Min(1.0f, Time.deltaTime * speed);
		transform.position = Vector3.Lerp(transform.position, target.position, step);
		transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, step);
		ready = (transform.position - target.position).magnitude < snapDistance && Quaternion.Angle(transform.rotation, target.rotation) < snapAngle;
		if (ready) {
			transform.position = target.position;
			transform.rotation = target.rotation;
		}
	}
}
