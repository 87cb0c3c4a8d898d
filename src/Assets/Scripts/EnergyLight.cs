/*
 * Drives a light's material color. StartLight picks a target color from the medal flags or the
 * sign of side, Update eases the material toward it each frame, and ShutMeDown fades the light
 * out. When StateManager flags crappyDevice, colors snap at once and the coroutine is skipped.
 * turnedON is shared with the shutdown coroutine, so a StartLight call during its waits cancels
 * the remaining steps.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnergyLight : MonoBehaviour {
    public Color orangeColor;
    public Color greenColor;
    public Color turnedOffColor;
    public Color bronzeColor;
    public Color goldColor;
    public Color silverColor;
    public bool bronze;
    public bool silver;
    public bool gold;
    public Material orangeGlow;
    public Material greenGlow;
    public ParticleRenderer disappearParticle1;
    public ParticleRenderer disappearParticle2;
    private Renderer glowPlane;
    private bool lightsStarted;
    private Color targetColor;
    private bool changingColor;
    private Material myMaterial;
    private bool turnedON = true;


    public virtual void Awake() {
        // Needs a child named GlowPlane with a Renderer; it stays hidden until StartLight runs.
        glowPlane = (Renderer)transform.Find("GlowPlane").GetComponent(typeof(Renderer));
        glowPlane.enabled = false;
        lightsStarted = false;
        // renderer.material gives this object its own material instance, so color changes affect
        // only this light.
        myMaterial = renderer.material;
    } 
    

	public virtual void StartLight(int side) {
        turnedON = true;
        glowPlane.enabled = true;
        // Flags are checked bronze, then silver, then gold; side matters only when none is set,
        // and a side of zero keeps the previous target and glow material.
        if (bronze)
            targetColor = bronzeColor;
        else if (silver)
            targetColor = silverColor;
        else if (gold)
            targetColor = goldColor;
        else {
            if (side < 0) {
                targetColor = orangeColor;
                glowPlane.material = orangeGlow;
            }
            if (side > 0) {
                targetColor = greenColor;
                glowPlane.material = greenGlow;
            }
        }
        lightsStarted = true;
        changingColor = true;
        // Update skips easing on these devices, so the color is set directly here.
        if (StateManager.instance.crappyDevice)
            myMaterial.color = targetColor;
    }


    public virtual void Update() {
        if ((!StateManager.instance.crappyDevice) && lightsStarted && changingColor) {
            Color theColor = new Color();
            // For example, at 50 fps this is 0.1, so each frame covers a tenth of the remaining
            // gap; the white flash uses double that rate.
            float speed =  Time.deltaTime * 5f;
            if (targetColor == new Color(1f, 1f, 1f, 1f))
                theColor = Color.Lerp(myMaterial.color, targetColor, speed * 2);
            else
                theColor = Color.Lerp(myMaterial.color, targetColor, speed);
            myMaterial.color = (theColor);
            // Easing stops only when the blended color exactly equals the target.
            if (theColor == targetColor)
                changingColor = false;
        }
    }


    public virtual void ShutMeDown() {
        // Repeat calls are ignored until StartLight turns the light on again.
        if (!turnedON)  
            return;
        if (StateManager.instance.crappyDevice)
            ShutDownCrappy();
        else
            StartCoroutine(ShutDown());
    }


    public virtual IEnumerator ShutDown() {
        turnedON = false;
        yield return new WaitForSeconds(1.2f);
        // A StartLight call during the 1.2 second wait sets turnedON and aborts the fade.
        if (!turnedON) {
            Instantiate(disappearParticle1, transform.position, transform.rotation);
            Instantiate(disappearParticle2, transform.position, transform.rotation);
            glowPlane.enabled = false;
            SfxClips.instance.PlaySfx(SoundEffect.reduceBall);
             targetColor = new Color(1f, 1f, 1f, 1f);
             changingColor = true;
            yield return new WaitForSeconds(.3f);
            // After 0.3 seconds of white, the light settles to turnedOffColor, or its glow returns
            // if it was restarted meanwhile.
            if (!turnedON)
                targetColor = turnedOffColor;
            else
                glowPlane.enabled = true;
        }
    }
    
   
    public virtual void ShutDownCrappy() {
        myMaterial.color = turnedOffColor;
        glowPlane.enabled = false;

    }
}
