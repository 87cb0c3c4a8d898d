/*
 * Angled bumper that pushes the ball along its own right axis, whatever the hit direction, and
 * caps the impulse by ball speed. It then plays a sound, spawns particles and flashes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BumperTriangleLogic : MonoBehaviour {

	public virtual void OnCollisionEnter(Collision other) {

		float MAX_FORCE = 7.0f;

		float ballVelocity = Mathf.Sqrt( other.rigidbody.velocity.sqrMagnitude);
		
		Vector3 desiredForce = transform.right * force;
		float ballResultingForce = ballVelocity * (desiredForce.magnitude);

		// With speed 3.5 and force 4 the product 14 exceeds 7, so the impulse drops to 2.
		if(ballResultingForce > MAX_FORCE)
			desiredForce = transform.right * ( MAX_FORCE / ballVelocity );
		
		other.rigidbody.AddForce( desiredForce, ForceMode.Impulse );
		SfxClips.instance.PlaySfx(SoundEffect.bumperHit);
		GameObject effect = (GameObject)Instantiate(particleEffect, 
          													new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z), 
                                       						 transform.rotation);

		StartCoroutine(FlashWhite());
	}

	public virtual IEnumerator FlashWhite()	{
		flashRenderer.enabled = true;
		yield return new WaitForSeconds(0.15f);
		flashRenderer.enabled = false;
	}
	public float force = 0;

	public GameObject particleEffect;

	public Renderer myRenderer;
	public Renderer flashRenderer;
}
