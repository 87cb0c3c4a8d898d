using UnityEngine;

[System.Serializable]
public class Bomb : MonoBehaviour {
	public	int	 playerID;
	public int healthAmount;  
	
	public void  OnTriggerEnter (  ){
		
		PlayerType pT = 0;
		
		if(playerID == 0) pT = PlayerType.TOP;
		else pT = PlayerType.BOTTOM;
		
		
		for(int i=0;i<healthAmount;i++)
			Scoring.instance.TakeDamage(pT, transform.position);
		
	}
}
