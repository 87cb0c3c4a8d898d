/*
 * Fades the renderer material's _TintColor alpha in or out. Awake hides the renderer.
 * LightningFade sets the starting alpha and direction, and shows the renderer for a fade-in.
 * Update then steps the alpha by deltaTime times speed each frame until it reaches 1 or 0, and
 * hides the renderer after a fade-out.
 */
using UnityEngine;

[System.Serializable]
public class SmoothFade : MonoBehaviour{
    
    private Material myMaterial;
    
    private float fadeSpeed = 1;
    
    private bool fadeDirection;
    
    private bool fadeDone = true;
    
    private float myAlpha;
    
    public virtual void Awake() {
        this.myMaterial = ((Renderer)GetComponent(typeof(Renderer))).material;
        ((Renderer)GetComponent(typeof(Renderer))).enabled = false;
        this.fadeDone = true;
    }
    
    public virtual void LightningFade(bool fDirection, float speed) {
        if (fDirection) this.myAlpha = 0; else this.myAlpha = 1;
        myMaterial.SetColor("_TintColor", new Color(1, 1, 1, myAlpha));
        this.fadeDirection = fDirection;
        this.fadeDone = false;
        this.fadeSpeed = speed;
        if (fDirection) ((Renderer)GetComponent(typeof(Renderer))).enabled = true;
    }
    
    public virtual void Update() {
        if (!(fadeDone)) {
            // The frame that crosses a limit still applies the overshot alpha, and the next frame
            // clamps it and stops. At speed 2, a fade-in takes about half a second.
            if (fadeDirection) if (myAlpha < 1) this.myAlpha += (Time.deltaTime * fadeSpeed); else {
                this.myAlpha = 1;
                this.fadeDone = true;
            } else if (myAlpha > 0) this.myAlpha -= (Time.deltaTime * fadeSpeed); else {
                this.myAlpha = 0;
                ((Renderer)GetComponent(typeof(Renderer))).enabled = false;
                this.fadeDone = true;
            }
            myMaterial.SetColor("_TintColor", new Color(1, 1, 1, myAlpha));
        }
    }
}
