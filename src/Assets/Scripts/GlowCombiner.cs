using UnityEngine;
using System.Collections.Generic;

// Keeps the glow renderers of a level's elements (renderers whose object name contains "glow") together as one
// group: CombineGlows gathers and shows them, ResetGlows lets the group go (hiding the glows when asked), and
// ReleaseDynamicItems hands the glows of elements that change in play (breakable walls) back to their own scripts.
[System.Serializable]
public class GlowCombiner : MonoBehaviour {
	private List<Renderer> glows = new List<Renderer>();

	public virtual void CombineGlows() {
		glows.Clear();
		Transform elements = FindElements();
		if (!elements)
			return;
		foreach (Component c in elements.GetComponentsInChildren(typeof(Renderer), true)) {
			Renderer glow = (Renderer)c;
			if (glow.gameObject.name.ToLower().Contains("glow")) {
				glow.enabled = true;
				glows.Add(glow);
			}
		}
	}

	public virtual void ResetGlows(bool hide) {
		foreach (Renderer glow in glows) {
			if (glow && hide)
				glow.enabled = false;
		}
		glows.Clear();
	}

	public virtual void ReleaseDynamicItems() {
		glows.RemoveAll(delegate(Renderer glow) { return !glow || IsDynamic(glow.transform); });
	}

	private bool IsDynamic(Transform t) {
		for (; t; t = t.parent) {
			if (t.GetComponent(typeof(BreakableLogic)))
				return true;
		}
		return false;
	}

	// the "Elements" child of the level this combiner belongs to
	private Transform FindElements() {
		for (Transform t = transform; t; t = t.parent) {
			Transform elements = t.Find("Elements");
			if (elements)
				return elements;
		}
		return null;
	}
}
