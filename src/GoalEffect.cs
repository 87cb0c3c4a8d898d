using UnityEngine;

// A plane in front of the camera that flashes when a goal hits its player; FlipAround turns it for the top player.
[System.Serializable]
public class GoalEffect : MonoBehaviour {
	public float fadeSpeed = 2.0f;

	private float alpha;

	public virtual void Awake() {
		if (renderer)
			renderer.enabled = false;
	}

	public virtual void MakeGoalEffect() {
		alpha = 1.0f;
		if (renderer)
			renderer.enabled = true;
		SetAlpha();
	}

	public virtual void FlipAround() {
		transform.Rotate(0, 0, 180);
	}

	public virtual void Update() {
		if (alpha <= 0)
			return;
		alpha -= Time.deltaTime * fadeSpeed;
		SetAlpha();
		if (alpha <= 0 && renderer)
			renderer.enabled = false;
	}

	private void SetAlpha() {
		if (!renderer)
			return;
		Color color = renderer.material.color;
		color.a = Mathf.Max(alpha, 0);
		renderer.material.color = color;
	}
}
