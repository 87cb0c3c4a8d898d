/*
 * Keeps a table ball in play: each physics step caps its speed and snaps it onto the Table layer
 * surface. It also tracks which player's half the ball is on by the sign of z, keeping the
 * counters in GameState.ballSpawner current. Freeze pauses and restores its motion, and hard
 * collisions emit sparks.
 */
using UnityEngine;
using System;

[System.Serializable]
public class BallLogic : MonoBehaviour {

	private float maxVelocity = 7.0f;
	public bool justAppeared = true;
	public Transform shadow;
	private PlayerType playerType = PlayerType.UNKNOWN;
	public GameObject sparkParticle;
	private float globalRadius = 0.05000001f;

	public virtual void Awake() {
		CameraTilting.instance.GameView();
		timeTillClone = 5.0f;
		lastPosZ = transform.position.z;
		// A ball spawned exactly at z 0 counts toward player 2.
		if(lastPosZ < 0)
			GameState.ballSpawner.ballsOnSideOfP1++;
		else
			GameState.ballSpawner.ballsOnSideOfP2++;

	}

	private float lastPosZ;

	public virtual void BumpBall() {
		if(!rigidbody.isKinematic) {
			
			float xDir = -1;
			float zDir = -1;
			if(UnityEngine.Random.value < 0.5f)
				xDir = 1;
			if(UnityEngine.Random.value > 0.5f)
				zDir = 1;
			
			// xDir flips the whole vector, so the impulse is one of four diagonals with unit x and
			// z.
			rigidbody.AddForce(new Vector3(1, 0, zDir) * xDir, ForceMode.Impulse);
		}
	}
	
	public virtual void CheckMySide() {
			
		// Counters change only when the sign of z differs from the position saved at the end of
		// the previous FixedUpdate.
		if(lastPosZ <= 0 && transform.position.z > 0) {
			GameState.ballSpawner.ballsOnSideOfP1--;
			GameState.ballSpawner.ballsOnSideOfP2++;
			PickupSpawnLogic.instance.LineCrossed();

		} else if(lastPosZ >= 0 && transform.position.z < 0) {
			GameState.ballSpawner.ballsOnSideOfP2--;
			GameState.ballSpawner.ballsOnSideOfP1++;
			PickupSpawnLogic.instance.LineCrossed();
		}
		
	}

	public float timeTillClone = 5.0f;
	
	private Vector3 saveVelocity;
	private Vector3 saveAngularVelocity;
	
	public virtual void Freeze(bool val) {
		if(val) {
			saveVelocity = rigidbody.velocity;
			saveAngularVelocity = rigidbody.angularVelocity;
			rigidbody.isKinematic = true;			
		} else {
			// isKinematic is cleared before the saved velocities are written back so that they
			// take effect.
			rigidbody.isKinematic = false;
			rigidbody.velocity = saveVelocity;
			rigidbody.angularVelocity = saveAngularVelocity;
			rigidbody.WakeUp();
		}
		
	}

	public virtual void FixedUpdate() {
		if(!this.rigidbody.isKinematic) {
			
			CheckMySide();
			
			// Only speeds above 8 (sqrMagnitude 64) are rescaled, down to maxVelocity: a ball
			// moving at 9 leaves at 7.
			if(this.rigidbody.velocity.sqrMagnitude > 64f) {
				this.rigidbody.velocity = this.rigidbody.velocity.normalized * maxVelocity;
			}
			
			
			RaycastHit hit = new RaycastHit();
			int mask = 1 << LayerMask.NameToLayer("Table");
			// Casting down from one unit above finds the table top, and the ball is then held
			// globalRadius above the hit point.
			if(Physics.Raycast(transform.position + Vector3.up, -Vector3.up, out hit, Mathf.Infinity, mask)) {
				shadow.transform.up = hit.collider.transform.up;
				
				this.transform.position = hit.point + Vector3.up * globalRadius ;
				
			}
			
			
			CameraTilting.ballPosZ = this.transform.position.z;
			
			
			
			lastPosZ = transform.position.z; // tätä voi käyttää kun pallon osuu poisonWalliin ettei se meinaa sitä
		} // end if kinematic
	}

	public virtual void OnCollisionEnter( Collision collision ) {
		if( !StateManager.instance.crappyDevice ) {
			// Sparks need a speed above 3.2 (sqrMagnitude 10.25) and are aimed along the first
			// contact normal.
			if( transform.rigidbody.velocity.sqrMagnitude > 10.25f ) {
				sparkParticle.transform.rotation = Quaternion.FromToRotation(Vector3.up, collision.contacts[0].normal );
				sparkParticle.particleEmitter.Emit(20);
			}
		}
	}

	public virtual void Main () {

	}
}
