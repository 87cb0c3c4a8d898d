using UnityEngine;

// On a theme's info prefab (Resources/themes/table/<theme>/info): the colours of the two players' energy lights.
[System.Serializable]
public class info : MonoBehaviour {
	public Color P1Cross = new Color(0, 1, 0, 1);
	public Color P2Cross = new Color(1, 0.5f, 0, 1);
}
