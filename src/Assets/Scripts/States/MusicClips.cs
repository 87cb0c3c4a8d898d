using UnityEngine;

// Plays the music: one looping clip per track (MusicTracks / EMusicTrack) through the AudioSource on this object.
// Asking for the track already chosen changes nothing; while the sound is off (AudioListener.volume 0) the music
// stops, and the chosen track starts again when the sound is turned back on.
[System.Serializable]
public class MusicClips : MonoBehaviour {
	[System.NonSerialized]
	public static MusicClips instance;

	public AudioClip[] tracks;   // indexed by (int)MusicTracks

	private AudioSource source;
	private int currentTrack = -1;

	public virtual void Awake() {
		instance = this;
		source = (AudioSource)GetComponent(typeof(AudioSource));
		if (!source)
			source = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
	}

	public virtual void PlayMusic(EMusicTrack track) {
		PlayMusic((int)track);
	}

	public virtual void PlayMusic(int track) {
		if (track == currentTrack)
			return;
		currentTrack = track;
		source.Stop();
		source.clip = (tracks != null && track >= 0 && track < tracks.Length) ? tracks[track] : null;
		source.loop = true;
		if (AudioListener.volume != 0 && source.clip != null)
			source.Play();
	}

	public virtual void Update() {
		if (AudioListener.volume == 0) {
			if (source.isPlaying)
				source.Stop();
		}
		else if (source.clip != null && !source.isPlaying)
			source.Play();
	}
}
