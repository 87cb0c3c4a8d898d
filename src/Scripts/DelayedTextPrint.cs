/*
 * Reveals textToPrint one character at a time on the attached TextMesh, playing a sound for each
 * letter, after waiting initialDelay seconds. In mission mode the delay clock runs only once
 * MissionState.starsTaken is true.
 */
using System;
using UnityEngine;

[Serializable]
public class DelayedTextPrint : MonoBehaviour
{
    public string textToPrint;

    public float initialDelay;

    private string textPrinted;

    private TextMesh theTextMesh;

    private int textIndex;

    private float stepInterval;

    private float counter;

    private float initialCounter;

    public bool forMissionMode;

    public DelayedTextPrint()
    {
        textPrinted = string.Empty;
        // At 60 fps (deltaTime about 0.0167) the counter passes this threshold in a single frame.
        // The next frame appends a letter and resets the counter, so one letter appears every
        // second frame.
        stepInterval = 0.005f;
    }

    public virtual void Awake()
    {
        this.theTextMesh = (TextMesh)GetComponent(typeof(TextMesh));
        this.theTextMesh.text = string.Empty;
    }

    public virtual void SetText(string newText)
    {
        // Only the target string is replaced. textIndex and the text already shown are not reset,
        // so printing carries on from the current index into the new string.
        this.textToPrint = newText;
    }

    public virtual void Update()
    {
        if (this.initialCounter >= this.initialDelay)
        {
            if (this.counter <= this.stepInterval)
            {
                this.counter += UnityEngine.Time.deltaTime;
            }
            else
            {
                if (this.textIndex < this.textToPrint.Length)
                {
                    this.theTextMesh.text = this.theTextMesh.text + this.textToPrint[this.textIndex];
                    this.counter = 0;
                    this.textIndex++;
                    SfxClips.instance.PlaySfx(SoundEffect.letterAppear);
                }
            }
        }
        else
        {
            if (!this.forMissionMode)
            {
                this.initialCounter += UnityEngine.Time.deltaTime;
            }
            else
            {
                if (MissionState.starsTaken)
                {
                    this.initialCounter += UnityEngine.Time.deltaTime;
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
