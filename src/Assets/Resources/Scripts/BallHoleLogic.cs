/*
 * Spawns balls for one player's side. SpawnBall starts a spawn; Update then flashes the material
 * and counts spawnTimer down, and at zero it instantiates the ball prefab at spawnPoint with a
 * small forward impulse. Awake picks the side from the z position and registers the instance in
 * the static holeP1 or holeP2. SetElementRunning resets the timer and enables or disables the
 * component, and disabling restores the original color through OnDisable.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BallHoleLogic : MonoBehaviour {

	public static BallHoleLogic holeP1 = null;
	public static BallHoleLogic holeP2 = null;

	public virtual void OldSpawnBall(PlayerType type, int amount) {
		spawning = true;
		spawnTimer = 2.0f;
		spawnType = type;
		multiBallAmount = amount;
	}
	

	public virtual void SpawnBall(PlayerType type) {
				
		// While a spawn is pending, further requests are ignored, so ballsInPlay goes up once per
		// accepted spawn.
		if(spawning)
			return;
		
		spawning = true;
		spawnType = type;

		if(spawnTimer > 1.0f){
			SfxClips.instance.PlaySfx(SoundEffect.spawnerBlinkLong);
		} else {
			SfxClips.instance.PlaySfx(SoundEffect.spawnerBlinkShort);
		}


		GameState.ballSpawner.ballsInPlay++;
		// The cached spawner list is rebuilt when it is missing or when any entry has been
		// destroyed.
		if(ballspawners == null)
			ballspawners = (BallHoleLogic[])FindObjectsOfType(typeof(BallHoleLogic));
		else {
			foreach (var spawner in ballspawners) {
				if (spawner == null) {
					ballspawners = (BallHoleLogic[])FindObjectsOfType(typeof(BallHoleLogic));
					break;	
				}
			}
		}
		if(player == PlayerType.P1) {
			foreach (var spawner in ballspawners) {
				// Points this side's static hole at another spawner of the same side. With
				// several, the last one found wins; with none, the reference stays unchanged.
				if(spawner.player == player && !spawner.Equals(this))
					holeP1 = spawner;
			}
		} else {
			foreach (var spawner in ballspawners) {
				if(spawner.player == player && !spawner.Equals(this))
					holeP2 = spawner;
			}
		}
	}


	public virtual void Awake() {
		Renderer objectRenderer = (Renderer)GetComponent(typeof(Renderer));
		myMaterial = objectRenderer.materials[0];
		multiBallAmount = GameState.instance.getMultiballs();
		player = (transform.position.z >= 0) ? PlayerType.P1 : PlayerType.P2;
		switch(player){
		case PlayerType.P1:
			holeP1 = this;
			break;			
		case PlayerType.P2:
			holeP2 = this;
			break;			
		}

	}
	Material myMaterial = null;
	Color originalColor;
	Color flashColor = new Color(0,0,0,1);
	float flashTimer = 0.25f;


	public virtual void OnEnable() {
		
		originalColor = myMaterial.color;

	}

	public virtual void OnDisable() {
		myMaterial.color = originalColor;
	}

	public virtual void Update () {

		if( !GameState.instance.paused && !GameHud.instance.gameOver ) {

			if(spawning) {

				if(flashTimer > 0) {
					flashTimer -= Time.deltaTime;
				} else {
					if(myMaterial.color == originalColor)
						myMaterial.color = flashColor;
					else
						myMaterial.color = originalColor;						
						// Runs after either toggle, so the next flash interval is a tenth of the
						// remaining spawn time and the blinking speeds up near the spawn; for
						// example, 1.2 s left gives 0.12 s.
						flashTimer = spawnTimer * 0.1f;
				}


				spawnTimer -= Time.deltaTime;
				if(spawnTimer <= 0) {
					//Koska multiball esim armeijan sotilaat jäi rampin ali jumiin, tehty tarkistus
					if(!Scoring.instance.GameIsOver()) {
						GameObject ball = (GameObject)Instantiate(ballPrefab, spawnPoint.position, spawnPoint.rotation);
						ball.rigidbody.AddForce(spawnPoint.forward * 1, ForceMode.Impulse);

							SfxClips.instance.PlaySfx(SoundEffect.spawnBall);

						// The next spawn waits 2 s when the multiball setting is 1, and 0.5 s
						// otherwise.
						if(GameState.instance.getMultiballs() == 1)
							spawnTimer = 2.0f;
						else
							spawnTimer = 0.5f;
					
						flashTimer = spawnTimer * 0.1f;
					}
					spawning = false;
					myMaterial.color = originalColor;
				}
			}
		} else {
			if(myMaterial.color == flashColor) 
				myMaterial.color = originalColor;
		}
	}


	public virtual void SetElementRunning(bool running) {
		spawnTimer = 2.0f;
		enabled = running;
		spawning = false;
	}
	public GameObject ballPrefab;
	public Transform spawnPoint;
	public PlayerType player = PlayerType.P1;

	private BallHoleLogic[] ballspawners = null;
	private bool spawning = false;
	private float spawnTimer = 2.0f;
	private PlayerType spawnType;
	private int multiBallAmount = 1;

}
