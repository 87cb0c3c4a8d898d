/*
 * A wall that breaks in two hits. The first fast enough collision swaps the fixed renderer for the
 * broken one; the second hides it, disables the collider and turns off the glow planes, each with
 * its own sound and particle prefab. At one health, Update flickers the glow planes at random
 * intervals. FixAllWalls restores health, renderers, collider and glows.
 */
using UnityEngine;

[System.Serializable]
public class BreakableLogic : MonoBehaviour {

	public virtual void ResetHealth() {
		health = 2;
	}

	public virtual void Start() {
		ResetHealth();
	}

	public virtual void Update() {
		if(health == 1) {
			
			if(flickerTimer > 0) {
				flickerTimer -= Time.deltaTime;
			} else {
				
				// About 80% of toggles wait 0.001-0.05 s, and the rest wait 0.01-0.2 s.
				if(Random.value > 0.2f) {
					flickerTimer = Random.Range(0.001f, 0.05f);
				} else {
					flickerTimer = Random.Range(0.01f, 0.2f);
				}
				
				
				if( glowPlanes.Length > 0 ) {//I'm missing proper sanity checking, but this should count
					foreach(var plane in glowPlanes) {
						plane.enabled = !plane.enabled;
					}
				}
			}
		}
	}



	public virtual void OnCollisionEnter(Collision theBall) {
	
		float speed = 12.25f;
		if( StateManager.instance.crappyDevice ) {
			speed = 6f;
		}

		// Compares squared speed, so the threshold is 3.5 units/s normally and about 2.45 on
		// devices flagged crappyDevice.
		if( theBall.relativeVelocity.sqrMagnitude > speed ) {

			health--;
			if(health < 1) {
				//fixed glows are disabled
				//fixed renderer is visible in broken state!
				brokenRenderer.enabled = false;
				((Collider)gameObject.GetComponent(typeof(Collider))).enabled = false;

				SfxClips.instance.PlaySfx(SoundEffect.breakableWallBreak);
				GameObject effect = (GameObject)Instantiate(particleEffect[1], transform.position, transform.rotation);

				if( glowPlanes.Length > 0 ) //it's missing proper sanity checking, but this should count
				{
					foreach(var plane in glowPlanes) 
					{
						plane.enabled = false;
					}
				}
			} else {
				fixedRenderer.enabled = false;
				brokenRenderer.enabled = true;

				SfxClips.instance.PlaySfx(SoundEffect.breakableWallHit);
				GameObject effect = (GameObject)Instantiate(particleEffect[0], transform.position, transform.rotation);
			}
			
		}
	}

	public virtual void FixAllWalls() {
		ResetHealth();
		// Walls without a fixed renderer keep their current renderers; only health, collider and
		// glows are restored.
		if(fixedRenderer != null) {
			fixedRenderer.enabled = true;
			brokenRenderer.enabled = false;
		}

		((Collider)gameObject.GetComponent(typeof(Collider))).enabled = true;
		if( glowPlanes.Length > 0 ) //it's missing proper sanity checking, but this should count
		{
			foreach(var plane in glowPlanes) 
			{
				plane.enabled = true;
			}
		}
	}

	public Renderer fixedRenderer;
	public Renderer brokenRenderer;
	public GameObject[] particleEffect;
	public Renderer[] glowPlanes;//"planes":)

	private float flickerTimer = 0;
	private int health = 2;
}
