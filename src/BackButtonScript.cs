/*
 * Switches the game back to the menu state when pressed.
 */
using UnityEngine;

[System.Serializable]
public class BackButtonScript : MonoBehaviour
{
    public virtual void Pressed()
    {
        StateManager.instance.SetState(typeof(MenuState));
    }
}
