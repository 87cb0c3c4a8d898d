using UnityEngine;

// Indexes into StateManager.adWall / gridGroup: the left one (shown beside the premade tables, LevelCarousel's
// BUTTON_RIGHT) and the right one (shown beside the user tables, LevelCarousel's BUTTON_LEFT); 1 is the middle one.
[System.Serializable]
public class Banner {
	public const int ELEFTBANNER = 0;
	public const int ERIGHTBANNER = 2;
}
