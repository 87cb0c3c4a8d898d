using UnityEngine;

// The same indexes of MusicClips.tracks as MusicTracks.
public enum EMusicTrack {
	MENU = 0,
	BATTLE = 1,
	EDITOR = 2
}
