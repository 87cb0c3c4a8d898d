/*
 * Averages the frame rate over updateInterval seconds and shows it in an on-screen label, along
 * with the fixed timestep and the target frame rate.
 */
using System;
using UnityEngine;

[Serializable]
public class FPSCounter : MonoBehaviour
{
    public float updateInterval;

    private float timer;

    private float fpsSum;

    private int frames;

    private string text;

    public FPSCounter()
    {
        updateInterval = 0.5f;
    }

    public virtual void Update()
    {
        this.timer -= UnityEngine.Time.deltaTime;
        // deltaTime is scaled, so dividing timeScale by it gives the real rate. With timeScale 0.5
        // and deltaTime 0.01, the rate is 50.
        fpsSum += UnityEngine.Time.timeScale / UnityEngine.Time.deltaTime;
        this.frames++;
        // The timer starts at 0, so the first Update publishes a value from a single frame.
        if (this.timer <= 0)
        {
            this.text = "FPS: " + (fpsSum / frames).ToString("f2");
            this.text = this.text + "\nFixed: " + Time.fixedDeltaTime.ToString();
            this.text = this.text + "\ntFPS: " + Application.targetFrameRate;
            // Adding the interval instead of resetting the timer carries any overshoot into the
            // next window.
            this.timer += updateInterval;
            fpsSum = 0;
            this.frames = 0;
        }
    }

    public virtual void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 100, 50), this.text);
    }

    public virtual void Main()
    {
    }
}
