/*
 * On trigger entry, applies healthAmount damage hits at this position: playerID 0 hits TOP, any
 * other value hits BOTTOM.
 */
using UnityEngine;

[System.Serializable]
public class Bomb : MonoBehaviour {
	public	int	 playerID;
	public int healthAmount;  
	
	public void  OnTriggerEnter (  ){
		
		PlayerType target = 0;
		
		if(playerID == 0) target = PlayerType.TOP;
		else target = PlayerType.BOTTOM;
		
		
		for(int i=0;i<healthAmount;i++)
			Scoring.instance.TakeDamage(target, transform.position);
		
	}
}
