/*
 * Types a string onto a camera-attached TextMesh one character at a time, copying each character
 * to the bg TextMesh behind it, while a spawned plane moves ahead as a cursor. Awake caches both
 * meshes and materials and clears their text, so TextToPrint must run after Awake. TextToPrint
 * stores the string, picks the colours and shifts the object left to centre it. Update appends one
 * character each time descStep elapses. After GoAway, both materials fade and the object is
 * destroyed once the text alpha reaches zero.
 */
using System;
using UnityEngine;

[Serializable]
public class CoolText : MonoBehaviour
{
    public GameObject descriptionPlane;

    public GameObject bg;

    private string descButtonTextOriginal;

    private Material descMaterial;

    private TextMesh descButtonText;

    private Material bgMaterial;

    private TextMesh bgButtonText;

    private int descIndex;

    private float descStep;

    private float descCounter;

    private GameObject descriptionPlaneClone;

    private bool direction;

    private bool startPrinting;

    private float averageLetterSize;

    public CoolText()
    {
        descStep = 0.03f;
        direction = true;
        averageLetterSize = 0.014f;
    }

    public virtual void Awake()
    {
        this.descButtonText = (TextMesh)GetComponent(typeof(TextMesh));
        this.bgButtonText = (TextMesh)this.bg.GetComponent(typeof(TextMesh));
        // Reading Renderer.material gives this object its own material instance, so the colour and
        // fade changes below affect only it.
        this.descMaterial = ((Renderer)GetComponent(typeof(Renderer))).material;
        this.bgMaterial = ((Renderer)this.bg.GetComponent(typeof(Renderer))).material;
        this.descButtonText.text = string.Empty;
        this.bgButtonText.text = string.Empty;
        Color color = this.descMaterial.color;
        color.a = 1f;
        this.descMaterial.color = color;
        this.descIndex = 0;
        this.transform.parent = Camera.main.transform;
    }

    public virtual void TextToPrint(string text, Color textColor)
    {
        this.descButtonTextOriginal = text;
        this.startPrinting = true;
        this.direction = true;
        // The object moves left by half the estimated width to centre the text, for example 10
        // characters * 0.5 * 0.014 = 0.07. Translate adds to the position, so each extra call
        // shifts it further.
        this.transform.Translate(new Vector3(text.Length * 0.5f * this.averageLetterSize * -1f, 0, 0));
        this.bgMaterial.color = textColor;
        // A red channel of exactly 1 gives orange text on dark red. Otherwise, a green channel of
        // 1 gives yellow-green text on dark green. Any other colour gives white text on the colour
        // that was passed in.
        if (textColor.r == 1)
        {
            this.descMaterial.color = new Color(1f, 0.75f, 0, 1);
            this.bgMaterial.color = new Color(0.75f, 0.1f, 0, 1);
        }
        else
        {
            if (textColor.g == 1)
            {
                this.descMaterial.color = new Color(0.75f, 1f, 0, 1);
                this.bgMaterial.color = new Color(0.1f, 0.75f, 0, 1);
            }
            else
            {
                this.descMaterial.color = Color.white;
            }
        }
    }

    public virtual void TextToPrint(string text)
    {
        // The letter size must be chosen before the Translate below so that centring uses it. Text
        // that matches none of these words keeps whatever size was last set.
        if (text.Contains("Survive") || text.Contains("A.I."))
        {
            this.averageLetterSize = 0.012f;
        }
        else
        {
            if (text.Contains("Paused") || text.Contains("Ready"))
            {
                this.averageLetterSize = 0.0155f;
            }
        }

        this.descButtonTextOriginal = text;
        this.startPrinting = true;
        this.direction = true;
        this.descMaterial.color = new Color(0.2f, 0.95f, 1f, 1f);
        this.bgMaterial.color = new Color(0, 0.2f, 1, 1f);
        this.transform.Translate(new Vector3(text.Length * 0.5f * this.averageLetterSize * -1f, 0, 0));
    }

    public virtual void GoAway()
    {
        this.direction = false;
    }

    public virtual void Update()
    {
        if (this.startPrinting)
        {
            PrintDescriptionText();
        }
    }

    public virtual void PrintDescriptionText()
    {
        this.descCounter += Time.deltaTime;
        if (this.descCounter > this.descStep)
        {
            if (this.descIndex < this.descButtonTextOriginal.Length)
            {
                // The cursor plane is created only while printing forward and only when none
                // exists. It is turned -90 degrees around x and tinted with the text colour.
                if (this.direction && !this.descriptionPlaneClone)
                {
                    GameObject planeClone = (GameObject)(UnityEngine.Object.Instantiate(this.descriptionPlane, this.transform.position, this.transform.rotation));
                    this.descriptionPlaneClone = planeClone;
                    planeClone.transform.parent = this.gameObject.transform;
                    this.descriptionPlaneClone.transform.Rotate(-90, 0, 0);
                    ((Renderer)this.descriptionPlaneClone.GetComponent(typeof(Renderer))).material.color = this.descMaterial.color;
                }

                // Both meshes receive the same character, so the background stays an exact copy of
                // the text.
                this.descButtonText.text = this.descButtonText.text + this.descButtonTextOriginal[this.descIndex];
                this.bgButtonText.text = this.bgButtonText.text + this.descButtonTextOriginal[this.descIndex];
                this.descCounter = 0;
                this.descIndex++;
                SfxClips.instance.PlaySfx(SoundEffect.letterAppear);
                if (this.descriptionPlaneClone)
                {
                    // The plane advances one estimated letter width per character so it stays at
                    // the end of the text.
                    this.descriptionPlaneClone.transform.Translate(this.averageLetterSize, 0, 0);
                }
            }
            else
            {
                // Once every character is shown, the cursor plane is removed.
                if (this.descriptionPlaneClone)
                {
                    UnityEngine.Object.Destroy(this.descriptionPlaneClone);
                }
            }
        }

        // This runs every frame, apart from the step timer. The object moves back at 1 unit per
        // second and both alphas drop by 1 per second, so a fade from alpha 1 takes about one
        // second.
        if (!this.direction)
        {
            this.transform.Translate(0, 0, -UnityEngine.Time.deltaTime);
            if (this.descriptionPlaneClone)
            {
                UnityEngine.Object.Destroy(this.descriptionPlaneClone);
            }

            if (this.descMaterial.color.a <= 0)
            {
                Color color = this.descMaterial.color;
                color.a = 0;
                this.descMaterial.color = color;
                Color bgColor = this.bgMaterial.color;
                bgColor.a = 0;
                this.bgMaterial.color = bgColor;
                UnityEngine.Object.Destroy(this.gameObject);
            }
            else
            {
                Color color = this.descMaterial.color;
                color.a = this.descMaterial.color.a - UnityEngine.Time.deltaTime;
                this.descMaterial.color = color;
                Color bgColor = this.bgMaterial.color;
                bgColor.a = this.bgMaterial.color.a - UnityEngine.Time.deltaTime;
                this.bgMaterial.color = bgColor;
            }
        }
    }

    public virtual void Main()
    {
    }
}
