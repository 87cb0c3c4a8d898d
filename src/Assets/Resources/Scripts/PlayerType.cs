using UnityEngine;

// P1 is the bottom player (z < 0), P2 the top one; Bomb names them BOTTOM and TOP.
public enum PlayerType {
	P1 = 0,
	P2 = 1,
	UNKNOWN = 2,
	BOTTOM = P1,
	TOP = P2
}
