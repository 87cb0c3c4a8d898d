/*
 * An empty component: its constructor and Main do nothing.
 */
using UnityEngine;

[System.Serializable]
public class TextureToScreenRatioScaler : MonoBehaviour {


public TextureToScreenRatioScaler() {
}
	public virtual void Main () {
	}
}
