using UnityEngine;

// On the GameState object: each time a ball crosses the middle line a pickup may appear somewhere on the table.
// GameState.getPickups() is how many may be on the table at once (0 off, 1 min, 2 med, 3 max); they are counted
// in GameState.pickupsOnField. Pickup prefab i is set up as pickup number i + 1 (its statistic PICKUP_<i+1>_HIT)
// with screen effect i % 4 (0 grayscale, 1 green, 2 red, 3 sepia).
[System.Serializable]
public class PickupSpawnLogic : MonoBehaviour {
	[System.NonSerialized]
	public static PickupSpawnLogic instance;

	public GameObject[] pickupPrefabs;
	public float spawnChance = 0.25f;     // per crossing and per allowed pickup
	public float spawnInterval = 3.0f;    // seconds at least between two pickups
	public Vector2 tableSize = new Vector2(3.0f, 5.0f); // the area (x, z) around the table centre pickups appear in
	public float spawnHeight = 0.5f;
	public float pickupSpeed = 1.0f;

	private float nextSpawnTime;

	public virtual void Awake() {
		instance = this;
	}

	public virtual void LineCrossed() {
		GameState game = GameState.instance;
		if (!game || game.paused || pickupPrefabs == null || pickupPrefabs.Length == 0)
			return;
		int allowed = game.getPickups();
		if (game.pickupsOnField >= allowed || Time.time < nextSpawnTime || Random.value >= spawnChance * allowed)
			return;

		int kind = Random.Range(0, pickupPrefabs.Length);
		Vector3 position = new Vector3(Random.Range(-0.5f, 0.5f) * tableSize.x, spawnHeight, Random.Range(-0.5f, 0.5f) * tableSize.y);
		GameObject pickup = (GameObject)Instantiate(pickupPrefabs[kind], position, Quaternion.identity);
		((PickupLogic)pickup.GetComponent(typeof(PickupLogic))).PickupInit(kind + 1, kind % 4, pickupSpeed);
		game.pickupsOnField++;
		nextSpawnTime = Time.time + spawnInterval;
	}

	public virtual void SendThemAway() {
		foreach (PickupLogic pickup in (PickupLogic[])FindObjectsOfType(typeof(PickupLogic)))
			pickup.GoAway();
		if (GameState.instance)
			GameState.instance.pickupsOnField = 0;
	}
}
