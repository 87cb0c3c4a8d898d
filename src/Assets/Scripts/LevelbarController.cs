/*
 * Animates the end-of-game level bar and, on a level-up, a reward sequence. Start hides the reward
 * objects, sets the bar to zero width, turns the parent away from its target and records the level
 * change in PlayerWrapper. Update then runs in phases: a short delay, the parent swinging back,
 * the bar filling to targetSize and, for a full bar, a level-up image that flies to the camera and
 * fades. LevelBarComplete either shows the end buttons at once or plays a lightning and coin
 * reward. That reward waits for a tap, and then TakeTheLightning clears it.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class LevelbarController : MonoBehaviour {
	public DelayedTextPrint levelTextMesh;
	public GameObject levelUpRenderer;
	public GameObject rewardCoin;
	public Renderer barBG;
	public GameObject lightningParticle;
	public ParticleSystem[] lightningAppearEffects;
	public ParticleRenderer[] lightningAppearLegacyEffects;
	public ParticleRenderer fillingParticle;
	public Renderer fillingParticleBG;
	private string levelUpLeaderboardID = "YOUR_LEVELUP_LEADERBOARD_ID";

	private Material myMaterial;
	private Transform myTransform;
	private Transform myParent;
	private Quaternion targetRotation;
	private float targetSize;
	private float initialStep = 0.5f;
	private bool rotationComplete = false;
	private bool barFilled = false;

	private bool waitingForLightningAccept = false;
	public SmoothFade blackPanel;
	public SmoothFade topBlackPanel;
	private bool makingLightning = false;
	private float lightningTimer = 1.0f;

	/// <summary>
	/// Becomes 2 while the mouse button is held. Coroutines read it as each wait starts, so holding
	/// the button mid-wait only shortens the waits that come after.
	/// </summary>
	private float speedMultiplier = 1.0f;

	public virtual void Start () {
		makingLightning = false;
		lightningTimer = 1.0f;
		rewardCoin.SetActiveRecursively(false);
		lightningParticle.SetActiveRecursively(false);
		blackPanel.gameObject.GetComponent<Renderer>().enabled = false;
		waitingForLightningAccept = false;
		fillingParticle.particleEmitter.emit = false;
		fillingParticleBG.enabled = false;

		myMaterial = renderer.material;
		myTransform = transform;
		myParent = transform.parent.transform;

		Vector2 textureScale = myMaterial.mainTextureScale;
		textureScale.x = 0;
		myMaterial.mainTextureScale = textureScale;
		Vector3 barScale = myTransform.localScale;
		barScale.x = myMaterial.mainTextureScale.x;
		myTransform.localScale = barScale;
		Vector3 barPosition = myTransform.localPosition;
		barPosition.y = myParent.localScale.x * 3;
		myTransform.localPosition = barPosition;

		// Turns the grandparent half round before the parent's rotation is captured, so
		// targetRotation includes this turn. The parent is then set 90 degrees off that target for
		// Update to swing back.
		transform.parent.transform.parent.Rotate(0, 180, 0);

		targetRotation = myParent.rotation;
		myParent.Rotate(0, -90, 0);
		rotationComplete = false;
		barFilled = false;		

		// Expand bar or show level up animation
		levelTextMesh.SetText("Level " + PlayerWrapper.getCurrentLevel());
		if (PlayerWrapper.getLevelProgression()>= PlayerWrapper.getLevelUpStep()) {
			targetSize = 1.0f;
			PlayerWrapper.setCurrentLevel(PlayerWrapper.getCurrentLevel() + 1);
			InGameCoinLogic.GetInstance().levelUp();
			PlayerWrapper.setLevelProgression(0);

			// The step grows by the new level times 30 and is capped at 300. For example, a step
			// of 240 at new level 3 becomes 330, which is clamped to 300. Once the step is 300 it
			// stops growing.
			if (PlayerWrapper.getLevelUpStep() < 300) {
				PlayerWrapper.setLevelUpStep(PlayerWrapper.getLevelUpStep()+(PlayerWrapper.getCurrentLevel()*30));
				if (PlayerWrapper.getLevelUpStep() > 300) {
					PlayerWrapper.setLevelUpStep(300);
				}
			}

			StateManager.instance.LogFlurry("LEVEL UP Reached", false);
			// Submit score and Play event
			long lev = PlayerWrapper.getCurrentLevel();
			if (PlayGameServices.isSignedIn()) {
				PlayGameServices.submitScore(levelUpLeaderboardID, lev);
			}
			// End Submit score and Play event
		}
		else {
			// A partial fill is progression divided by step: 45 of 150 gives 0.3.
			targetSize = UnityBuiltins.parseFloat(((float)PlayerWrapper.getLevelProgression())/
			     UnityBuiltins.parseFloat(PlayerWrapper.getLevelUpStep()));
		}
		// End Expand bar or show level up animation
	}

	public virtual void Update () {
		if (Input.GetMouseButton(0)){
			speedMultiplier = 2.0f;
		}
		else {
			speedMultiplier = 1.0f;
		}

		if (rotationComplete == false) {
			// Phase one counts initialStep down for 0.5 seconds, or 0.25 seconds while the button
			// is held, before the swing starts.
			if (initialStep <= 0) {
				if (!barBG.enabled) {
					barBG.enabled = true;
				}

				myParent.rotation = Quaternion.Lerp(myParent.rotation, targetRotation, Time.deltaTime * 8.0f*speedMultiplier);
				// Lerp only approaches the target, so being within 0.1 degrees counts as arrived.
				if (Quaternion.Angle(myParent.rotation, targetRotation) < 0.1f) {
					rotationComplete = true;
					fillingParticle.particleEmitter.emit = true;
					fillingParticleBG.enabled = true;
					SfxClips.instance.PlayLevelBarFill (true);
				}
			}
			else {
				initialStep -= Time.deltaTime*speedMultiplier;
			}
		} else if (barFilled == false) {
			float s = myMaterial.mainTextureScale.x;

			// Fills half the bar per second, so a full bar takes two seconds at normal speed.
			s += Time.deltaTime*0.5f*speedMultiplier;
			
			if (s >= targetSize) {
				fillingParticle.particleEmitter.emit = false;
				fillingParticleBG.enabled = false;
				s = targetSize;
				barFilled = true;
				SfxClips.instance.PlayLevelBarFill (false);

				// For a full bar, LevelBarComplete waits until the level-up image has faded.
				if (targetSize >= 1f) {
					levelTextMesh.gameObject.GetComponent<Renderer>().enabled = false;
					levelUpRenderer.renderer.enabled = true;
					SfxClips.instance.PlaySfx(SoundEffect.levelBarFillUp);
				}
				else {
					StartCoroutine(LevelBarComplete(false));
				}
			}

			// Smoothly set bar
			Vector2 textureScale = myMaterial.mainTextureScale;
			textureScale.x = s;
			myMaterial.mainTextureScale = textureScale;
			Vector3 barScale = myTransform.localScale;
			barScale.x = s;
			myTransform.localScale = barScale;
			Vector3 barPosition = myTransform.localPosition;
			// Texture scale, x scale and y offset move together: with parent scale 1 and s 0.5 the
			// bar sits at y = 3 - 1 = 2.
			barPosition.y = myParent.localScale.x * 3 - s * 2;
			myTransform.localPosition = barPosition;

			// Show the sparkle
			fillingParticle.transform.position = myTransform.position;
		}

		// Alpha drops by 2 per second, so a fully opaque image fades in half a second. After
		// Destroy the object reads as null on later frames, so LevelBarComplete(true) starts only
		// once.
		if (levelUpRenderer && levelUpRenderer.renderer.enabled) {
			levelUpRenderer.transform.position = Vector3.Lerp(levelUpRenderer.transform.position, 
			                                                  Camera.mainCamera.transform.position, 
			                                                  Time.deltaTime*2.0f*speedMultiplier);
			float fadedAlpha = levelUpRenderer.renderer.material.color.a - Time.deltaTime*2 * speedMultiplier;
			Color ccolor = levelUpRenderer.renderer.material.color;
			ccolor.a = fadedAlpha;
			levelUpRenderer.renderer.material.color = ccolor;

			if (levelUpRenderer.renderer.material.color.a <= 0) {
				Destroy(levelUpRenderer);
				StartCoroutine(LevelBarComplete(true));
			}
		}

		if (waitingForLightningAccept) {
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0)) {
				StartCoroutine(TakeTheLightning());
				// Cleared right after the coroutine starts, so a held button starts it only once.
				waitingForLightningAccept = false;
			}
		}

		if (makingLightning) {
			// Replays the lightning sound about once a second for as long as makingLightning is
			// set.
			if (lightningTimer <= 0) {
				lightningTimer = 1.0f;
				SfxClips.instance.PlaySfx(SoundEffect.levelLightning);
			}
			else {
				lightningTimer -= Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Runs after the tap: it darkens the top panel, removes the panel, lightning and coin behind
	/// it, fades back and shows the end buttons.
	/// </summary>
	public virtual IEnumerator TakeTheLightning () {
		topBlackPanel.LightningFade(true, 2.0f);
		yield return new WaitForSeconds(0.5f / speedMultiplier);

		Destroy(blackPanel.gameObject);
		Destroy(lightningParticle.gameObject);
		Destroy(rewardCoin.gameObject);

		topBlackPanel.LightningFade(false, 4.0f * speedMultiplier);
		makingLightning = false;
		yield return new WaitForSeconds(0.25f / speedMultiplier);

		GameHud.instance.ShowEndButtons();
	}

	public virtual IEnumerator LevelBarComplete (bool levelupOccured) {
		if (!levelupOccured) {
			GameHud.instance.ShowEndButtons();
		}
		else {
			StateManager.instance.SubmitSingleAchievement ("com.melvifen.pinwar.004");
			StateManager.instance.IncrementAchievement ("com.melvifen.pinwar.020");
			StateManager.instance.IncrementAchievement ("com.melvifen.pinwar.021");
			StateManager.instance.IncrementAchievement ("com.melvifen.pinwar.022");

			blackPanel.LightningFade(true, 1.0f * speedMultiplier);
			makingLightning = true;
			// Set to 0.8 so the first thunder plays sooner than the one-second repeat that
			// follows.
			lightningTimer = 0.8f / speedMultiplier;
			yield return new WaitForSeconds(1.0f / speedMultiplier);

			lightningParticle.SetActiveRecursively(true);

			yield return new WaitForSeconds(1.0f / speedMultiplier);
			

			if (lightningAppearEffects.Length > 0) {
				for (int i = 0; i < lightningAppearEffects.Length; i++) {
					// Each effect prefab is spawned at the coin's position with the bar's
					// rotation, just before the coin is shown.
					Object.Instantiate(lightningAppearEffects[i], rewardCoin.transform.position, transform.rotation);
				}
			}
			if (lightningAppearLegacyEffects.Length > 0) {
				for (int i = 0; i < lightningAppearLegacyEffects.Length; i++) {
					Object.Instantiate(lightningAppearLegacyEffects[i], rewardCoin.transform.position, transform.rotation);
				}
			}
			SfxClips.instance.PlaySfx(SoundEffect.levelUp);

			rewardCoin.SetActiveRecursively(true);

			waitingForLightningAccept = true;
		}
	}
}
