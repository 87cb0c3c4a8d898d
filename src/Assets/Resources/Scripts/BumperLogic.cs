/*
 * Round bumper that pushes the ball away from its centre in the horizontal plane on each
 * collision. It then plays a hit sound, spawns a particle effect and shows flashRenderer for 0.15
 * seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BumperLogic : MonoBehaviour {

	public virtual void Start () {
		myRenderer = renderer;
	}
	
	public virtual void OnCollisionEnter(Collision other) {

		Vector3 dir = other.rigidbody.position - transform.position;
		dir.Normalize();	

		float ballVelocity = Mathf.Sqrt( other.rigidbody.velocity.sqrMagnitude);
		float MAX_FORCE = 7.0f;
		
		Vector3 desiredForce = new Vector3(dir.x, 0, dir.z) * force;
		float ballResultingForce = ballVelocity * (desiredForce.magnitude);
		
		// The cap keeps speed times impulse at 7: with speed 2 and force 5 the product is 10, so
		// the impulse becomes 3.5.
		if(ballResultingForce > MAX_FORCE)
			desiredForce = new Vector3(dir.x, 0, dir.z) * ( MAX_FORCE / ballVelocity );
		
		other.rigidbody.AddForce( desiredForce, ForceMode.Impulse );

		SfxClips.instance.PlaySfx(SoundEffect.bumperHit);

		GameObject effect = (GameObject)Instantiate(particleEffect, 
          													new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z), 
                                       						 transform.rotation);

		StartCoroutine(FlashWhite());
	}

	public virtual IEnumerator FlashWhite()
	{
		flashRenderer.enabled = true;
		yield return new WaitForSeconds(0.15f);
		flashRenderer.enabled = false;
	}

	public float force = 0;
	public GameObject particleEffect = null;

	private Renderer myRenderer = null;
	public Renderer flashRenderer = null;

}
