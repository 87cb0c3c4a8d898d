/*
 * Unity component with an empty virtual Main that subclasses may override.
 */
using System;
using UnityEngine;

[Serializable]
public class StateUIOld : MonoBehaviour
{
    #region framework functions
    // virtual methods
    public virtual void Main()
    {
    }
    #endregion
}
