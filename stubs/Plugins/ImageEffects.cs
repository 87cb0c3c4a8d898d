// Stand-in for Unity's standard-asset image effects (ScreenOverlay, GrayscaleEffect, SepiaToneEffect): camera components with the fields the scripts set; they draw nothing.
using UnityEngine;

public class ScreenOverlay : MonoBehaviour
{
    public float intensity;
    public Texture2D texture;
}

public class GrayscaleEffect : MonoBehaviour
{
}

public class SepiaToneEffect : MonoBehaviour
{
}
