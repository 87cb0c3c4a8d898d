/*
 * Unity component whose only method, Main, does nothing.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class Player : MonoBehaviour
{
    public virtual void Main()
    {
    }
}
