/*
 * Resets the object's world rotation to identity every frame, undoing inherited rotation.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SparkScript : MonoBehaviour
{
	public virtual void Update()
	{
		this.transform.rotation = Quaternion.identity;
	}
	
	public virtual void Main()
	{
	}
}
