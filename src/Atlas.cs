/*
 * Once at startup, points the mesh's four UVs at one rectangle of a texture atlas, then removes
 * this component.
 */
using UnityEngine;

[System.Serializable]
public class Atlas : MonoBehaviour {
	
	public float xOffset;
	public float yOffset;
	
	public float myWidth;
	public float myHeight;
	
	
	public virtual void Awake () {
		Vector2[] uvs = new Vector2[((MeshFilter) this.GetComponent(typeof(MeshFilter))).mesh.vertices.Length];
		
		uvs = ((MeshFilter) this.GetComponent(typeof(MeshFilter))).mesh.uv;
		
		// Offsets count down from the top, so V is flipped. For example, yOffset 0.25 with height
		// 0.25 gives V from 0.5 to 0.75. This needs at least four UVs in this corner order.
		uvs[0] = new Vector2(xOffset, 1-yOffset-myHeight);
		uvs[1] = new Vector2(myWidth+xOffset, 1-yOffset);
		uvs[2] = new Vector2(myWidth+xOffset, 1-yOffset-myHeight);
		uvs[3] = new Vector2(xOffset, 1-yOffset);
		
		((MeshFilter) this.GetComponent(typeof(MeshFilter))).mesh.uv = uvs;
		Destroy(this);
	}
}
