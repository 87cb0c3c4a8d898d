/*
 * On trigger, restores health for playerID: a full energy refill when healthAmount is 0, otherwise
 * one AddHealth call per unit.
 */
using UnityEngine;

[System.Serializable]
public class MediPack : MonoBehaviour {
	public	int	 playerID;
	
	public int healthAmount;  //0 == full refill
	
	public void  OnTriggerEnter (  ){
		
		if(healthAmount == 0) GameHud.instance.RefillEnergy(playerID);
		else {
			// For example, healthAmount 3 calls AddHealth three times.
			for(int i=0;i<healthAmount;i++)
				GameHud.instance.AddHealth(playerID);	
		}
		
		
	}
}
