using UnityEngine;

// A 0..1 bar (time left, coins gathered): the child bar is scaled along x to the value.
// SetLimits(value, high, low) also marks the fractions below which fewer stars are won: the bar is
// tinted gold above high, silver above low and bronze below; SetTime(value) sets the bar with no limits.
[System.Serializable]
public class ProgressBarLogic : MonoBehaviour {
	public Transform bar;
	public float value = 1.0f;
	public float highLimit;
	public float lowLimit;
	public Color goldColor = new Color(1, 0.84f, 0, 1);
	public Color silverColor = new Color(0.75f, 0.75f, 0.75f, 1);
	public Color bronzeColor = new Color(0.8f, 0.5f, 0.2f, 1);

	private float fullWidth = -1;

	public virtual void SetLimits(float start, float high, float low) {
		highLimit = high;
		lowLimit = low;
		UpdateBar(start);
	}

	public virtual void SetTime(float start) {
		highLimit = 0;
		lowLimit = 0;
		UpdateBar(start);
	}

	public virtual void UpdateBar(float newValue) {
		value = Mathf.Clamp(newValue, 0, 1);
		if (!bar && transform.childCount > 0)
			bar = transform.GetChild(0);
		if (!bar)
			return;
		Vector3 scale = bar.localScale;
		if (fullWidth < 0)
			fullWidth = scale.x;
		scale.x = fullWidth * value;
		bar.localScale = scale;
		if (bar.renderer && (highLimit > 0 || lowLimit > 0))
			bar.renderer.material.color = value >= highLimit ? goldColor : (value >= lowLimit ? silverColor : bronzeColor);
	}
}
