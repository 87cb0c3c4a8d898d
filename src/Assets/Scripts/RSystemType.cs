using UnityEngine;

// How a mission ranks the player: by the time left, by P1's health left, or by both players' health left.
public enum RSystemType {
	/// <summary>
	/// Declaration order fixes the values: TimeLeft 0, HealthLeft 1, TotalHealthLeft 2.
	/// </summary>
	TimeLeft,
	HealthLeft,
	TotalHealthLeft
}
