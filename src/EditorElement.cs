using System;
using UnityEngine;

[Serializable]
public class EditorElement
	: MonoBehaviour
{
	public bool xMovement;
	public bool zMovement;
	public bool rotation;
	public bool removable;
	public bool mirrorable;
	public Owner owner;
	public EditorElement[] mirrorObjects;
	public int mirrorMode;
	public int saveIndex;
	public Transform element;
	public Transform @object;
	public Level level;
	public virtual void Awake()
	{
		// The parent transform is taken as the element, and its child named "Object" is looked up;
		// Transform.Find returns null if there is no such child.
		this.element = this.transform.parent;
		this.@object = this.element.Find("Object");
	}

	public virtual void Main()
	{
	}

	public EditorElement() : base()
	{
		this.xMovement = true;
		this.zMovement = true;
		this.rotation = true;
		this.removable = true;
		this.mirrorable = true;
		this.owner = Owner.UNKNOWN;
		// All three slots start null until they are assigned.
		this.mirrorObjects = new EditorElement[3];
	}
}
