/*
 * Aligns a two-material toggle with the stored cloud setting on enable, and flips look and setting
 * when pressed.
 */
using UnityEngine;

[System.Serializable]
public class CloudToggle : MaterialToggle
{
    public bool cloudOn = true;
    public override void OnEnable()
    {
        // Entry 1 of the settings array is read as the cloud flag, zero meaning off.
        if(BasicSettings.mySettings[1] ==0)
            cloudOn = false;
        else
            cloudOn = true;

        if(UseMat1)
        {
            if(!cloudOn)
                ToggleCloudHack();
        }
        else
        {
            if(cloudOn)
                ToggleCloudHack();
        }
        
    }
    
    public override void ToggleCloud()
    {
        ToggleCloudHack();
        // The new state comes from the state manager rather than being inverted locally.
        cloudOn = StateManager.instance.ToggleCloud();
    }
}
