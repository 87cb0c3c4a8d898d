/*
 * A serializable record describing one UI button: position, prefab, command string, flags, and
 * vectors for offset, scale and rotations.
 */
using UnityEngine;

[System.Serializable]
public class UIbuttoninfo{
    public string name = "UIButton";
    public float x;
    public float y;
    /// <summary>
    /// z defaults to 1 while x and y default to zero.
    /// </summary>
    public float z = 1;
    public Transform prefab;

    public string command;

    public bool animate = true;

    public bool active = true;

    public Vector3 posOffset = new Vector3(0,0,0);
    /// <summary>
    /// Scale defaults to a zero vector, not one.
    /// </summary>
    public Vector3 scale = new Vector3(0,0,0);
    public Vector3 rotateWhole = new Vector3(0,0,0);
    public Vector3 rotateButton = new Vector3(0,0,0);
}
