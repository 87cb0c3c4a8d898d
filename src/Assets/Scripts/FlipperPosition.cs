using UnityEngine;

// The values are the indexes of GameHud.flippers.
public enum FlipperPosition {
	P1_LEFT = 0,
	P1_RIGHT = 1,
	P2_LEFT = 2,
	P2_RIGHT = 3
}
