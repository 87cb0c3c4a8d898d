using UnityEngine;

// The side of the table an editor element belongs to.
public enum Owner {
	UNKNOWN,
	P1,
	P2
}
