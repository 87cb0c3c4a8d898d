/*
 * Pickup that spawns particle effects unless the device is flagged low-end. On trigger it plays
 * the collect sound, calls GameState.removeCoin, and lets the registered spawner destroy it.
 */
using UnityEngine;

[System.Serializable]
public class Coin : MonoBehaviour {
	
	//visual effects for when coin spawns
	public ParticleRenderer disappearEffect; 
	public ParticleRenderer awakeEffect;
	
	private CoinSpawnLogic spawner;
	private bool isCoin;
	
	public void  Awake (){
		if (StateManager.instance.crappyDevice == false){
			Instantiate( awakeEffect , transform.position , transform.rotation );
		}
	}
	
	/// <summary>
	/// Must run before the first trigger, because OnTriggerEnter calls spawner.destroyCoin.
	/// </summary>
	public virtual void  setSpawner ( CoinSpawnLogic  newSpawner ,   bool  isCoin  ){
		spawner = newSpawner;
		this.isCoin = isCoin;	
	}
	
	public void  OnTriggerEnter (  ){
		if (StateManager.instance.crappyDevice == false){
			Instantiate( disappearEffect , transform.position , transform.rotation );
		}
		
		SfxClips.instance.PlaySfx(SoundEffect.pickupCollect);
		GameState.instance.removeCoin();
		
		spawner.destroyCoin();
	}
}
