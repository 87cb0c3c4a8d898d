/*
 * Shows or hides the attached Renderer through FadeOutLamps, and caches the renderer's material on
 * Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeAway : MonoBehaviour
{
    private Material myMaterial;

    private bool fadeDone;

    private bool fadeDirection;

    public float maxValue;

    public FadeAway()
    {
        fadeDone = true;
    }

    public virtual void Awake()
    {
        this.myMaterial = ((Renderer)this.GetComponent(typeof(Renderer))).material;
        this.fadeDone = true;
    }

    /// <summary>
    /// Passing true enables the renderer and passing false hides it. No gradual fade happens here.
    /// </summary>
    public virtual void FadeOutLamps(bool fDirection)
    {
        ((Renderer)this.GetComponent(typeof(Renderer))).enabled = fDirection;
    }

    public virtual void Main()
    {
    }
}
