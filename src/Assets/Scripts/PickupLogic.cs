/*
 * Controls one power-up on the table. PickupInit must run first, since it sets the material,
 * speeds and radius that Update uses. Update fades the pickup in with its collider off, then
 * drifts and pulses it until a trigger contact collects it or GoAway fades it out. Collecting it
 * slows Time.timeScale and tints the screen through BulletTime for about one real second, while
 * the pickup flies to the camera and fades. OnDestroy restores normal time and records statistics
 * and achievements only for a collected pickup.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PickupLogic : MonoBehaviour {
	private float speedX;
	private float speedZ;
	private float overallSpeed;
	private bool isPickedUp = false;
	private Material myMaterial;
	private float alphaValue = 0;
	private bool goAway = false;
	private bool isAppearing = true;
	private float globalRadius;

	public int myGameCenterID;

	// Effect stuff
	public int screenEffectColor;
	private float btCounter = 0.0f;
	private bool bulletTime = false;
	// End Effect stuff

	public virtual void PickupInit (int setGameCenterID, int setScreenColorize, float globalSpeed){ 
		myGameCenterID = setGameCenterID;
		screenEffectColor = setScreenColorize;
		overallSpeed = globalSpeed;
		// Drift amplitude is random on each axis, within ±0.01 times globalSpeed.
		speedX = Random.Range(-0.01f, 0.01f) * overallSpeed;
		speedZ = Random.Range(-0.01f, 0.01f) * overallSpeed;
		myMaterial = transform.Find("GUIplane").GetComponent<Renderer>().material;
		myMaterial.SetColor ("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0));
		// The hover height above the table is a quarter of the sphere collider's radius times the
		// x scale alone.
		globalRadius = ((collider as SphereCollider).radius*transform.localScale.x) * 0.25f;
		collider.enabled = false;
		GlueToTable ();
	}
	
 	public virtual void GlueToTable() {
		RaycastHit hit = new RaycastHit();
		// The ray starts one unit above the pickup and hits only Table colliders; on a miss the
		// position stays unchanged.
		int layerMask = 1 << LayerMask.NameToLayer("Table");

		if (Physics.Raycast (transform.position + (Vector3.up), (-Vector3.up), out hit, Mathf.Infinity, layerMask)) {
			transform.position = (hit.point + (Vector3.up*globalRadius));
		}
	}
	
	public virtual void  Update () {
		if (bulletTime) {
			BulletTime();
		}

		if (isAppearing) {
			// Alpha rises by 0.25 per second, so reaching 0.5 takes two seconds; the early return
			// skips movement until then.
			if (alphaValue < 0.5f) {
				myMaterial.SetColor("_TintColor", new Color(0, 0, 0, alphaValue));
				alphaValue += Time.deltaTime*0.25f;
				return;
			}
			else {
                SfxClips.instance.PlaySfx (SoundEffect.powerupAppear);
				alphaValue = 1.0f;
				myMaterial.SetColor("_TintColor", new Color(1.0f, 1.0f, 1.0f, alphaValue));
				collider.enabled = true;
                isAppearing = false;
			}
		}

		if (isPickedUp == false){
			transform.Translate(new Vector3(Mathf.Sin(Time.time*overallSpeed)*speedX, 0.0f, Mathf.Cos(Time.time*overallSpeed)*speedZ));
			GlueToTable();
			// Pulses alpha between 0 and 1, going one way every third of a second.
			float delta = Mathf.PingPong(Time.time*3.0f, 1.0f);
			
			if (goAway == false) {
				myMaterial.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, delta));
			}
			else {
				myMaterial.SetColor("_TintColor", new Color(0, 0, 0,  alphaValue));
				// Drops by the fixed step each frame: from 0.5 with a 0.02 step, the fade lasts 25
				// frames.
				alphaValue -= Time.fixedDeltaTime;
			
				if (alphaValue <= 0) {
					Destroy(gameObject);
				}
			}
		} else {
		transform.position = Vector3.Lerp(transform.position, Camera.mainCamera.transform.position, Time.deltaTime*10.0f);					
		myMaterial.SetColor("_TintColor", new Color(1, 1, 1, alphaValue));
		// From 0.25 with a 0.02 fixed step, this fade lasts 50 frames.
		alphaValue -= Time.fixedDeltaTime * 0.25f;
		
		if (alphaValue <= 0) {
				Destroy(gameObject);
		}
		}
	}
	
	// Pickup Effect functions
	public virtual void BulletTime () {
		if (bulletTime == false) {
			bulletTime = true;
			btCounter = 1.0f;

			// Values other than 0 to 3 leave the screen unchanged.
			if (screenEffectColor == 0) {
				GameState.instance.GrayscaleTheScreen(true);
			}
			else if (screenEffectColor == 1) {
				GameState.instance.ColorizeTheScreen(true, false);
			}
			else if (screenEffectColor == 2) {
				GameState.instance.ColorizeTheScreen(true, true);
			}
			else if (screenEffectColor == 3) {
				GameState.instance.SepiazeTheScreen(true);
			}
		}
		
		// Each frame multiplies the scale by 0.8 while it stays above 0.05: 1, 0.8, 0.64 and so
		// on, going below 0.05 after 14 frames.
		if (Time.timeScale > 0.05f) {
			Time.timeScale *= 0.8f;
		}
		
		// Dividing scaled deltaTime by timeScale counts real time, so the effect lasts about one
		// second however slowly the game runs.
		btCounter = btCounter - (Time.deltaTime / Time.timeScale);

		if (btCounter <= 0.0f) {
			ExitBulletTime();
		}
 	}
	
 	public virtual void ExitBulletTime () {
		bulletTime = false;
		Time.timeScale = 1.0f;
		GameState.instance.RemoveColorEffects();
	}

	public virtual void OnDestroy () {
		if (bulletTime) {
			ExitBulletTime ();
		}

		if (isPickedUp) {
			SyncPickupAchievements ();
		}
	}
	// End Pickup Effect functions

	public virtual void GoAway () {
		// A pickup that has already been collected ignores this and keeps flying to the camera.
		if (isPickedUp == false) {
			alphaValue = 0.5f;
			isAppearing = false;
			goAway = true;
			Destroy (collider);
		}
	}

	public virtual void  OnTriggerEnter () { 
		// Any trigger contact collects the pickup, and removing the collider stops a second
		// collection. The spawner is told through SendThemAway.
		alphaValue = 0.25f;
		isPickedUp = true;

        SfxClips.instance.PlaySfx (SoundEffect.powerupCollect);
		PickupSpawnLogic.instance.SendThemAway();
		Destroy (collider);
		BulletTime();
	}

	public virtual void SyncPickupAchievements() {
		string achievement = null;
		float reward;

		// Only IDs 1 to 4 raise a statistic and name an achievement.
		switch (myGameCenterID) {
		case 1:
			achievement = "com.melvifen.pinwar.027";

			PlayerWrapper.setStatistic(GameStatistics.PICKUP_1_HIT,PlayerWrapper.getStatistic(GameStatistics.PICKUP_1_HIT)+1);
			reward = UnityBuiltins.parseFloat(PlayerWrapper.getStatistic(GameStatistics.PICKUP_1_HIT));
			break;
		case 2:
			achievement = "com.melvifen.pinwar.028";

			PlayerWrapper.setStatistic(GameStatistics.PICKUP_2_HIT,PlayerWrapper.getStatistic(GameStatistics.PICKUP_2_HIT)+1);
			reward = UnityBuiltins.parseFloat(PlayerWrapper.getStatistic(GameStatistics.PICKUP_2_HIT));
			break;
		case 3:
			achievement = "com.melvifen.pinwar.029";

			PlayerWrapper.setStatistic(GameStatistics.PICKUP_3_HIT,PlayerWrapper.getStatistic(GameStatistics.PICKUP_3_HIT)+1);
			reward = UnityBuiltins.parseFloat(PlayerWrapper.getStatistic(GameStatistics.PICKUP_3_HIT));
			break;
		case 4:
			achievement = "com.melvifen.pinwar.030";

			PlayerWrapper.setStatistic(GameStatistics.PICKUP_4_HIT,PlayerWrapper.getStatistic(GameStatistics.PICKUP_4_HIT)+1);
			reward = UnityBuiltins.parseFloat(PlayerWrapper.getStatistic(GameStatistics.PICKUP_4_HIT));
			break;
		}

		StateManager.instance.IncrementAchievement(achievement);
	}
}
