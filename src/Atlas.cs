using UnityEngine;

[System.Serializable]
public class Atlas : MonoBehaviour {
	
	public float xOffset;
	public float yOffset;
	
	public float myWidth;
	public float myHeight;
	
	
	public virtual void Awake () {
		Vector2[] mesh = new Vector2[((MeshFilter) this.GetComponent(typeof(MeshFilter))).mesh.vertices.Length];
		
		mesh = ((MeshFilter) this.GetComponent(typeof(MeshFilter))).mesh.uv;
		
		mesh[0] = new Vector2(xOffset, 1-yOffset-myHeight);
		mesh[1] = new Vector2(myWidth+xOffset, 1-yOffset);
		mesh[2] = new Vector2(myWidth+xOffset, 1-yOffset-myHeight);
		mesh[3] = new Vector2(xOffset, 1-yOffset);
		
		((MeshFilter) this.GetComponent(typeof(MeshFilter))).mesh.uv = mesh;
		Destroy(this);
	}
}
