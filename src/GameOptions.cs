using UnityEngine;

// The names are the keys of the saved "options" of PlayerWrapper.
public enum GameOptions {
	AGAINSTAI,
	HEALTH,
	MULTIBALLS,
	PICKUPS,
	AIDIFF,
	MAXAIDIFF,
	MAXMULTIBALLS
}
