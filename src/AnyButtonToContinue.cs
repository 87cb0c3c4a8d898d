/*
 * Makes the object's material pulse in transparency: alpha starts at zero and then follows the
 * absolute sine of a timer advanced every frame.
 */
using UnityEngine;

[System.Serializable]
public class AnyButtonToContinue : MonoBehaviour
{
    private float timeSinceAwake;


    private Material myMaterial;

    public virtual void Awake()
    {
        timeSinceAwake = 0;

        myMaterial = ((Renderer) this.GetComponent(typeof(Renderer))).material;
        Color startColor = myMaterial.color;
        startColor.a = 0;
        myMaterial.color = startColor;

    }

    public virtual void Update()
    {
        var newAlpha = Mathf.Sin(timeSinceAwake);
        // The absolute value keeps alpha in 0..1, and with the timer at double speed the pulse
        // repeats about every 1.57 seconds.
        newAlpha = newAlpha >=0 ? newAlpha : -newAlpha;
        Color newColor = myMaterial.color;
        newColor.a = newAlpha;
        myMaterial.color = newColor;
        timeSinceAwake += Time.deltaTime * 2;
    }
}
