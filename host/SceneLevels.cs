// The host's scene, part: table selection (LevelState with its UI and its LevelCarousel).
using UnityEngine;

public partial class Scene
{
	partial void LevelScreens()
	{
		var plain = Button("Button", "text");
		// Both mode buttons share this prefab: a theText label plus a face renderer and a
		// selectedPlane; Variant caches it, so a second call returns the same one.
		var mode = Variant(Button("Button", "theText"), true, "selectedPlane");
		// Buttons wrapped in Hidden start with active false.
		var levels = State<LevelState>(
			B("Back", "Back", 0.15f, 0.93f, plain), B("Money", "Money", 0.5f, 0.93f, plain), B("Xp", "Money", 0.8f, 0.93f, Button("MoneyButtonPrefab", "money")),
			B("PremadeMode", "premade", 0.3f, 0.85f, mode), B("UserMode", "user", 0.7f, 0.85f, mode),
			B("LevelName", "name", 0.5f, 0.79f, plain), Hidden(B("Locked", "lock", 0.5f, 0.6f, Button("Button", "Price"))),
			B("Audio", "audio", 0.15f, 0.3f, Toggle<AudioToggle>()), B("RewardAmount", "reward", 0.5f, 0.3f, Button("Button", "rewardAmount")),
			B("Lives", "Lives", 0.15f, 0.19f, Button("Button", "lives")), B("Vs", "Vs", 0.38f, 0.19f, Variant(Button("Button"), false, "GUIPlaneHuman", "GUIPlaneComp")),
			B("Multiballs", "Multiballs", 0.62f, 0.19f, Button("Button", "multiballs")), B("Pickups", "Pickups", 0.85f, 0.19f, Button("Button", "pickups")),
			Hidden(B("Edit", "Edit", 0.15f, 0.07f, plain)), Hidden(B("Remove", "Remove", 0.38f, 0.07f, plain)),
			Hidden(B("Create", "Create", 0.62f, 0.07f, plain)), Hidden(B("Play", "Play", 0.85f, 0.07f, plain)),
			Hidden(B("eraseText", "eraseText", 0.5f, 0.55f, plain)), Hidden(B("eraseOK", "eraseOK", 0.3f, 0.45f, plain)),
			Hidden(B("eraseCancel", "eraseCancel", 0.7f, 0.45f, plain)));
		// The screen's camera spot, raised to height 8, also serves as the state's levelLocator.
		var spot = UI(levels).cam.transform;
		spot.position = new Vector3(0, 8, 0);
		levels.levelLocator = spot;

		// The carousel starts inactive, with three table names, and places tables at the scene's
		// LevelCarouselLocator.
		var carousel = Add<LevelCarousel>(Obj("LevelCarousel", levels.transform));
		carousel.levelList = new[] { "Arena", "Twins", "Fortress" };
		carousel.levelPrefab = levelPrefab;
		carousel.levelCarouselLocator = levelLocator;
		carousel.loadingLevelsText = Asset(Text("LoadingLevelsText", null, "Loading tables").gameObject);
		carousel.moreLevels = Asset(Text("MoreLevels", null, "More tables soon").gameObject).transform;
		// Swipe and selection settings: a swipe position of 50 and time of 0.2, and a select time
		// from 0 to 0.5 with an offset of 10.
		carousel.swipePos = 50;
		carousel.swipeTime = 0.2f;
		carousel.levelSelectTimeMin = 0;
		carousel.levelSelectTimeMax = 0.5f;
		carousel.levelSelectOffset = 10;
		carousel.gameObject.active = false;
	}

	/// <summary>
	/// Sets active false on the info and returns it, so it can wrap a B call inside the button
	/// list.
	/// </summary>
	static UIbuttoninfo Hidden(UIbuttoninfo button) { button.active = false; return button; }
}
