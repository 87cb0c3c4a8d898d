// The host's scene, part: the scripts the scene carries on objects of their own (scrolling and pulsing backgrounds, a sprite's UVs,
// the floating grids' spots, the FPS counter, the menu's start glow, low-performance glow and level bar, the play-credit battery,
// the touch-to-continue fade). Runs last, so it finds what the other parts made.
using UnityEngine;

public partial class Scene
{
	partial void OtherScripts()
	{
		// the backgrounds behind every screen
		var background = Obj("Background", null, 0, -2, 0).transform;
		Add<TextureShiftingTint>(background.gameObject).waterObject = Plane("water", background).gameObject;
		Add<AlphaPulse>(Plane("pulse", background).gameObject);
		Add<TextureShifting>(Plane("shifting", background).gameObject);
		Add<TextureShiftingSingle>(Plane("shiftingSingle", background).gameObject);
		Add<TextureShiftingNoColorChange>(Plane("shiftingNoColorChange", background).gameObject);
		var sprite = Plane("sprite", background).gameObject;
		Add<MeshFilter>(sprite);
		var atlas = Add<Atlas>(sprite);
		atlas.xOffset = 0.25f; atlas.yOffset = 0.5f; atlas.myWidth = 0.25f; atlas.myHeight = 0.125f;
		Add<FPSCounter>(Obj("FPSCounter"));
		Add<FloatingGridSpots>(stateManager.GetComponent<StateManager>().floatingGrid.transform.Find("plane").gameObject);

		// the menu's own objects, off until the menu turns its tree on
		var menu = stateManager.transform.Find("MenuState");
		var at = UI(menu).cam.transform.position - new Vector3(0, 3, 0);
		Add<StartGlowFadeout>(Plane("StartGlow", menu).gameObject).gameObject.active = false;
		var glow = Plane("Glow", menu).gameObject;
		Add<CrappyDevice>(glow);
		glow.active = false;
		var levelbar = Obj("Levelbar", menu, at.x - 0.6f, at.y, at.z + 1.5f);
		levelbar.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		var bar = Add<MenuLevelbarController>(Plane("bar", levelbar.transform).gameObject);
		bar.levelTextMesh = Add<DelayedTextPrint>(Text("levelText", levelbar.transform).gameObject);
		levelbar.SetActiveRecursively(false);

		// the play-credit battery on the table-selection screen
		var battery = Add<BatteryController>(Plane("Battery", stateManager.transform.Find("LevelState")).gameObject);
		battery.transform.position = at + new Vector3(0.8f, 0, 1.2f);
		battery.userMenuText = Text("userMenuText", battery.transform).gameObject;
		battery.removalLocator = Obj("removalLocator", battery.transform).transform;
		battery.removalEffect = Asset(Add<BatteryRemovalEffect>(Plane("BatteryRemoval", null).gameObject).gameObject);
		battery.gameObject.SetActiveRecursively(false);

		// the battle's touch-to-continue text fades in and out (GameState.hideAnyTexts removes the parent of each)
		var game = stateManager.transform.Find("GameState").GetComponent<GameState>();
		Asset(Add<AnyButtonToContinue>(Plane("fade", game.pressAnyText.transform).gameObject));
	}
}
