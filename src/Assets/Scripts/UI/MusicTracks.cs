using UnityEngine;

// Indexes of MusicClips.tracks.
public enum MusicTracks {
	menu = 0,
	battle = 1,
	editor = 2
}
