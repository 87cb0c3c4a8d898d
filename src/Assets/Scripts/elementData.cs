using UnityEngine;

// A prefab a level can be built from (Level.data), and whether the editor offers it.
[System.Serializable]
public class elementData {
	public GameObject elementObject;
	public bool inEditor = true;
}
