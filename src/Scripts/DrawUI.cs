/*
 * A MonoBehaviour component with only an empty constructor and no per-frame behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class DrawUI : MonoBehaviour
{
    public DrawUI()
    {
    }
}
