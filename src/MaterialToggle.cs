using UnityEngine;

// A two-state button look: the renderer shows mat1 while UseMat1, mat2 otherwise.
[System.Serializable]
public class MaterialToggle : MonoBehaviour {
	public Material mat1;
	public Material mat2;
	public bool UseMat1 = true;

	public virtual void OnEnable() {
		ShowMaterial();
	}

	public virtual void Toggle() {
		UseMat1 = !UseMat1;
		ShowMaterial();
	}

	public virtual void ToggleAudio() {
		Toggle();
	}

	public virtual void ToggleCloud() {
		ToggleCloudHack();
	}

	// flips the look only; the cloud setting itself is changed by CloudToggle.ToggleCloud through StateManager
	public virtual void ToggleCloudHack() {
		Toggle();
	}

	private void ShowMaterial() {
		Renderer r = renderer;
		if (!r)
			r = (Renderer)GetComponentInChildren(typeof(Renderer));
		Material m = UseMat1 ? mat1 : mat2;
		if (r && m)
			r.material = m;
	}
}
