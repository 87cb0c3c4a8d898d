using UnityEngine;

// Indexes of MusicClips.tracks (the scripts also pass 0 for the menu and 1 for the battle).
public enum MusicTracks {
	menu = 0,
	battle = 1,
	editor = 2
}
