/*
 * When something enters the trigger, spawns ballAmount copies of ballPrefab at its position and
 * velocity, then kicks it and each copy sideways by a random impulse. Each copy is added to the
 * shared in-play count.
 */
using UnityEngine;

[System.Serializable]
public class BallSplitter : MonoBehaviour {
	public GameObject ballPrefab;
	public int ballAmount;
	
	public void  OnTriggerEnter ( Collider collidingObject  ){
		
		float ballPushForce = 1.75f;
		
		// A single copy gets a 1.75 sideways kick; with two or more copies each kick is only 0.1.
		if ( ballAmount > 1)
			ballPushForce = 0.1f;
		
		GameObject ball = null;
		
		for ( int i = 0; i < ballAmount ; i++ ) {
			
			ball =  (GameObject)	Instantiate(  ballPrefab, collidingObject.transform.position , Quaternion.identity );
			ball.rigidbody.velocity = collidingObject.rigidbody.velocity;
			
			//give force to colliding object, give clone object random xposition force
			collidingObject.rigidbody.AddForce( new Vector3( Random.Range(-1f,1f), 0,0 ) * ballPushForce , ForceMode.Impulse );
			ball.rigidbody.AddForce( new Vector3( Random.Range(-1f,1f), 0,0 ) * ballPushForce , ForceMode.Impulse );
			GameState.ballSpawner.ballsInPlay++;
		}
	}
}
