/*
 * Pulses the material's _TintColor alpha between 0 and 1 at a random speed and phase for each
 * instance. Once Hide is called, the alpha fades out over time and then the GameObject is
 * deactivated.
 */
using System;
using UnityEngine;

[Serializable]
public class FloatingGridSpots : MonoBehaviour
{
    private int startingPoint;

    private float speed;

    private bool hiding;

    private float alphaValue;

    public FloatingGridSpots()
    {
        alphaValue = 1f;
    }

    public virtual void Awake()
    {
        // A random offset from 0 to 50 makes each instance start at a different point of the
        // pulse.
        this.startingPoint = Mathf.CeilToInt(UnityEngine.Random.Range(0f, 50f));
        this.speed = UnityEngine.Random.Range(0.5f, 1f);
    }

    public virtual void Update()
    {
        if (this.hiding)
        {
            Hide();
        }
        else
        {
            renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, Mathf.PingPong(Time.time * this.speed + this.startingPoint, 1f)));
        }
    }

    public virtual void Hide()
    {
        // The first call captures the current pulsing alpha so the fade starts from that value.
        // After that, Update keeps calling Hide every frame while hiding is set.
        if (!this.hiding)
        {
            this.hiding = true;
            Color tint = renderer.material.GetColor("_TintColor");
            this.alphaValue = tint.a;
        }

        renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, this.alphaValue));
        if (this.alphaValue <= 0)
        {
            this.alphaValue = 0;
            this.hiding = false;
            this.gameObject.active = false;
        }
        else
        {
            // Alpha drops by deltaTime each frame, so a fade starting at 1 lasts about one second.
            this.alphaValue -= UnityEngine.Time.deltaTime;
        }
    }

    public virtual void Main()
    {
    }
}
