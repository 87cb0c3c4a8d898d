using UnityEngine;

// One element of a level file line: "element <type> <x> <z> <rotation> <mirror>".
[System.Serializable]
public class Element {
	public string type;
	/// <summary>
	/// The line's x and z go into this vector's x and y.
	/// </summary>
	public Vector2 position;
	public float rotation;
	public int mirror;
}
