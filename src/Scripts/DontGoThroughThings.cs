/*
 * An empty MonoBehaviour component whose only member besides the constructor is an empty Main
 * method.
 */
using System;
using UnityEngine;

[Serializable]
public class DontGoThroughThings : MonoBehaviour
{
    public DontGoThroughThings()
    {
    }

    public virtual void Main()
    {
    }
}
