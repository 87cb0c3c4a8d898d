using UnityEngine;

// On the main camera: the scenes are laid out for a portrait screen of designRatio (width / height, 640x960);
// a narrower screen (e.g. 9:16) is flagged as StateManager.narrowScreen, which lifts the game and editor cameras.
[System.Serializable]
public class MoveCameras : MonoBehaviour {
	public float designRatio = 2.0f / 3.0f;

	public virtual void correctRatio() {
		if (Screen.height <= 0)
			return;
		float ratio = (float)Screen.width / Screen.height;
		StateManager.instance.narrowScreen = ratio < designRatio - 0.01f;
	}
}
