/*
 * Drives a computer-controlled flipper. When the ball enters the trigger, it picks a reaction
 * delay, presses the parent flipper's side through GameHud, holds it for a random 0.08-0.18 s and
 * then releases it. ResetAI runs on Awake and on SetElementRunning, and sets the side and whether
 * the AI acts at all. The startToHit flag lets only one press cycle run at a time.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class AILogic : MonoBehaviour {

	private float hitDelay = 0;
	private float exitDelay = 0;
	private bool startToExit = false;
	private bool startToHit = false;
	public bool amIused = true;
	public bool amIleft = true;
	private float timeCollided = 0;

	public virtual void SetElementRunning(bool running) {
		ResetAI();
	}

	public virtual void Awake() {
		ResetAI();//Jos on kyseisessä levelissä ai päällä, asetta muuttujan arvon
	}

	public virtual void ResetAI() {
		// Needs a FlipperLogic on the parent; its invert flag becomes the side passed to
		// UseFlipper.
		FlipperLogic myFlipper = (FlipperLogic)transform.parent.GetComponent(typeof(FlipperLogic));
		amIleft = myFlipper.invert;
		amIused = true;
		// Objects at negative z, and tables with the AI turned off, get no AI presses.
		if(transform.position.z < 0 || GameState.instance.getAI() == 0)
			amIused = false;
		if(GameHud.instance.isMission)
			GameState.instance.currentAIdifficulty = 1;
	}

	public virtual void OnTriggerEnter()
	{
		if(amIused){
			if(startToHit)
				return;

			float delayBonus = 0;
			float deciProb = UnityEngine.Random.value;
			if(deciProb < 0.35f){//35% probability
				float maxDelay = 0.04f;
				if(GameState.instance.currentAIdifficulty < 2)
					maxDelay = 0.08f;
				delayBonus = UnityEngine.Random.Range(0.02f, maxDelay);
			} else if(deciProb > 0.85f){//15% probability
				delayBonus = UnityEngine.Random.Range(0.06f, 0.08f);
			}

			if( UnityEngine.Random.value < 0.05f){//5% probability that AI is lazy and uses same delay as human
				hitDelay = 0;
			} else {
				// Example: a base of 0.20 plus a bonus of 0.08 gives 0.28, which is clamped to
				// 0.25.
				hitDelay = Mathf.Min(GameState.instance.aiDifficulties[GameState.instance.currentAIdifficulty] + delayBonus, 0.25f );
			}
			StartCoroutine( UseTheFlippers( hitDelay ) );
		}
	}
	
	public virtual IEnumerator UseTheFlippers(float theDelay) {
		if(!startToHit) {
			startToHit = true;
			yield return new WaitForSeconds(theDelay);
			GameHud.instance.UseFlipper(amIleft, true);
			
			exitDelay = UnityEngine.Random.Range(0.08f, 0.18f);
			yield return new WaitForSeconds(exitDelay);
			GameHud.instance.UseFlipper(amIleft, false);
			startToHit = false;
		}
	}

	public virtual void Main() {

	}
}
