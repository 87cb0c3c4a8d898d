/*
 * Spawns one collectible at this point and reuses it. spawnCoin creates or reactivates the object
 * when ready, and destroyCoin hides it and starts a cooldown that Update counts down. Disabling
 * the spawner destroys the object.
 */
using UnityEngine;

[System.Serializable]
public class CoinSpawnLogic : MonoBehaviour {


	public virtual void OnDisable() {

		if(ingameCoin)
			Destroy(ingameCoin);
	}

	
	public virtual bool spawnCoin() {

		if(ready) {
			if(ingameCoin == null) {
				spawnNewCoin();
				return true;
			} else {
				// If the coin is already active, the call returns false.
				if(!ingameCoin.active) {//might be hard to test
					ingameCoin.SetActiveRecursively(true);
					return true;
				}
			}
			
		}
		return false;
	}
	
	public virtual void destroyCoin() {
		ingameCoin.SetActiveRecursively(false);
		ready = false;
		// The integer overload excludes the upper bound, so the cooldown is 2 or 3 seconds.
		readyCounter = Random.Range(2, 4);
	}
	
	public virtual void Update() {
		if(!ready) {
			if(readyCounter > 0) {
				readyCounter -= Time.deltaTime;
			} else {
				ready = true;
			}
		}
	}
	
	private void spawnNewCoin() {
		//if jackpot coin = coin
		if(!Scoring.instance.jackpot) {
			ingameCoin = (GameObject)Instantiate(orb.gameObject, transform.position, Quaternion.identity);
			((Coin)ingameCoin.GetComponent(typeof(Coin))).setSpawner(this, false);
		
		} else {
			ingameCoin = (GameObject)Instantiate(coin.gameObject, transform.position, Quaternion.identity);
			((Coin)ingameCoin.GetComponent(typeof(Coin))).setSpawner(this, true);
		}
		
		Vector3 coinPosition = ingameCoin.transform.position;
		coinPosition.y = ingameCoin.transform.position.y + 0.1f;
		ingameCoin.transform.position = coinPosition;
	}
	
	public Transform orb;

	public Transform coin;
	private GameObject ingameCoin = null;
	private bool ready = true;
	private float readyCounter = 0;
}
