/*
 * Deactivates its own GameObject when the shared StateManager flag crappyDevice is set.
 */
using System;
using UnityEngine;

[Serializable]
public class CrappyDevice : MonoBehaviour
{
    public CrappyDevice()
    {
    }

    public virtual void Awake()
    {
        if (StateManager.instance.crappyDevice)
        {
            ShutDown();
        }
    }

    /// <summary>
    /// The check is repeated here, so re-enabling the object later hides it again while the flag
    /// holds.
    /// </summary>
    public virtual void OnEnable()
    {
        if (StateManager.instance.crappyDevice)
        {
            ShutDown();
        }
    }

    public virtual void ShutDown()
    {
        gameObject.active = false;
    }

    public virtual void Main()
    {
    }
}
