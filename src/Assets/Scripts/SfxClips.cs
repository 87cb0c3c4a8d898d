using UnityEngine;

// Plays the sound effects: one clip per SoundEffect, through the AudioSource on this object; silent when the sound is off.
[System.Serializable]
public class SfxClips : MonoBehaviour {
	[System.NonSerialized]
	public static SfxClips instance;

	public AudioClip[] clips;            // indexed by (int)SoundEffect
	public AudioClip levelBarFillLoop;   // loops while the level bar fills
	public AudioClip lightningRollerLoop; // loops while the coin count rolls

	private AudioSource source;
	private AudioSource levelBarFillSource;
	private AudioSource lightningRollerSource;

	public virtual void Awake() {
		instance = this;
		source = (AudioSource)GetComponent(typeof(AudioSource));
		if (!source)
			source = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
	}

	public virtual void PlaySfx(SoundEffect effect) {
		int i = (int)effect;
		if (AudioListener.volume == 0 || clips == null || i >= clips.Length || clips[i] == null)
			return;
		source.PlayOneShot(clips[i]);
	}

	public virtual void PlayLevelBarFill(bool play) {
		if (!levelBarFillSource)
			levelBarFillSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		PlayLoop(levelBarFillSource, levelBarFillLoop, play);
	}

	public virtual void PlayLightningRoller(bool play) {
		if (!lightningRollerSource)
			lightningRollerSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		PlayLoop(lightningRollerSource, lightningRollerLoop, play);
	}

	private void PlayLoop(AudioSource loopSource, AudioClip clip, bool play) {
		if (!play) {
			loopSource.Stop();
			return;
		}
		if (AudioListener.volume == 0 || clip == null || loopSource.isPlaying)
			return;
		loopSource.clip = clip;
		loopSource.loop = true;
		loopSource.Play();
	}
}
