/*
 * Keeps a two-material toggle matching whether global audio volume is zero, and flips both look
 * and sound when pressed.
 */
using UnityEngine;

[System.Serializable]
public class AudioToggle : MaterialToggle
{
	public bool audioOn = true;
	
	public override void OnEnable()
	{
		if(AudioListener.volume == 0)
			audioOn = false;
		else
			audioOn = true;
		
		// Toggles only on mismatch, with UseMat1 paired with audio on.
		if(UseMat1)
		{
			if(!audioOn)
				Toggle();
		} 
		else
		{
			if(audioOn)
				Toggle();
		}
	}
	
	public override void ToggleAudio()
	{
		Toggle();
		audioOn = !audioOn;
		StateManager.instance.ToggleSound();
	}
}
