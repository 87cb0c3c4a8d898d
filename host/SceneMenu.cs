// The host's scene, part: the first screens (main menu, quick battle screen, About).
using UnityEngine;

public partial class Scene
{
	/// <summary>
	/// MenuScreens is the first to call State, so the camera spots land at x = 40 for MenuState, 80
	/// for QuickBattleState and 120 for AboutState.
	/// </summary>
	partial void MenuScreens()
	{
		var plain = Button("Button", "text");
		var money = Button("MoneyButtonPrefab", "money");
		// The menu's Xp button sends the same "Money" command as the Money button.
		var menu = State<MenuState>(
			B("Play", "Play", 0.5f, 0.7f, plain), B("User", "User", 0.5f, 0.58f, plain), B("Quick", "Quick", 0.5f, 0.46f, plain),
			B("Money", "Money", 0.5f, 0.34f, plain), B("Xp", "Money", 0.8f, 0.93f, money), B("logo", "logo", 0.2f, 0.93f, plain),
			B("Facebook", "Facebook", 0.15f, 0.06f, plain), B("Twitter", "Twitter", 0.38f, 0.06f, plain),
			B("Leaderboards", "Leaderboards", 0.62f, 0.06f, plain), B("Achievements", "Achievements", 0.85f, 0.06f, plain),
			B("Audio", "audio", 0.15f, 0.2f, Toggle<AudioToggle>()), B("Performance", "performance", 0.38f, 0.2f, plain),
			B("Cloud", "cloud", 0.62f, 0.2f, Toggle<CloudToggle>()), B("Reset", "reset", 0.85f, 0.2f, plain));
		menu.cameraLocator = UI(menu).cam.transform;
		// StateManager starts on this menu.
		stateManager.GetComponent<StateManager>().initialState = menu.gameObject;

		State<QuickBattleState>(B("sp", "sp", 0.5f, 0.6f, plain), B("mp", "mp", 0.5f, 0.45f, plain),
			B("Back", "back", 0.15f, 0.93f, plain), B("Xp", "Xp", 0.8f, 0.93f, money));

		var about = State<AboutState>(B("Credits", "credits", 0.5f, 0.75f, plain), B("Back", "back", 0.15f, 0.93f, plain));
		// The About page sits at the About camera's x, at height 10, below that camera, which is
		// at height 20 and looks down.
		var page = Obj("AboutPage", about.transform, UI(about).cam.transform.position.x, 10, 0).transform;
		foreach (var name in new[] { "PrankNames", "BulkyNames", "LegalTitle", "LegalDisc", "LegalNames", "WebSites" }) Text(name, page);
	}

	/// <summary>A button whose icon swaps between two materials (sound on/off, cloud on/off).</summary>
	GameObject Toggle<T>() where T : MaterialToggle
	{
		// The cache key is the type name, so every screen that asks for a given toggle gets the
		// same prefab.
		string key = typeof(T).Name;
		if (prefabs.TryGetValue(key, out var known)) return known;
		var prefab = CopyOf(Button("Button", "text"));
		var icon = Obj("icon", prefab.transform.GetChild(0));
		var look = Add<Renderer>(icon);
		var toggle = Add<T>(icon);
		// The icon starts with mat1, named "<type>On".
		look.sharedMaterial = toggle.mat1 = new Material(Shader.Find("Diffuse")) { name = key + "On" };
		toggle.mat2 = new Material(Shader.Find("Diffuse")) { name = key + "Off" };
		return prefabs[key] = Asset(prefab);
	}
}
