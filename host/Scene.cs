// The host's scene: the plainest objects in which every lookup of the game's scripts finds what it expects (Unity would load them from the scene file).
// Art is a blank placeholder. Each screen's part is in its own Scene*.cs file.
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Scene
{
	public GameObject mainCamera, stateManager, grid;
	public Transform levelLocator;
	public GameObject buttonPrefab;
	readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	int screens;

	public static Scene Build()
	{
		Engine.BeginLoad();
		var scene = new Scene();
		scene.Core();
		scene.MenuScreens();
		scene.BattleScreens();
		scene.BattleEndParts();
		scene.MissionScreens();
		scene.LevelScreens();
		scene.EditorScreens();
		scene.StoreScreens();
		scene.OtherScripts();
		Engine.EndLoad();
		return scene;
	}

	partial void MenuScreens();
	partial void BattleScreens();
	partial void BattleEndParts();
	partial void MissionScreens();
	partial void LevelScreens();
	partial void EditorScreens();
	partial void StoreScreens();
	partial void OtherScripts();

	// ---- building blocks ----
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) { go.transform.parent = parent; go.transform.localPosition = new Vector3(x, y, z); }
		else go.transform.position = new Vector3(x, y, z);
		return go;
	}
	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	public static TextMesh Text(string name, Transform parent, string text = "")
	{
		var mesh = Add<TextMesh>(Obj(name, parent));
		mesh.text = text;
		Add<Renderer>(mesh.gameObject);
		return mesh;
	}
	public static Renderer Plane(string name, Transform parent)
	{
		return Add<Renderer>(Obj(name, parent));
	}
	public static BoxCollider Box(GameObject go, float x = 1, float y = 1, float z = 1)
	{
		var box = Add<BoxCollider>(go);
		box.size = new Vector3(x, y, z);
		return box;
	}
	public static T Asset<T>(T root) where T : UnityEngine.Object { return Engine.MakeAsset(root); }

	/// <summary>A button prefab: its first child (tagged UIButton, with a collider) holds the GUIplane and the texts at the given paths.</summary>
	public GameObject Button(string firstChild, params string[] texts)
	{
		string key = firstChild + "|" + string.Join("|", texts);
		if (prefabs.TryGetValue(key, out var known)) return known;
		var root = Obj("Button");
		var face = Obj(firstChild, root.transform);
		face.tag = "UIButton";
		Box(face, 1, 1, 0.1f);
		Add<Animation>(face);
		Plane("GUIplane", face.transform);
		foreach (var path in texts)
		{
			var parent = face.transform;
			var parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1; i++) parent = parent.Find(parts[i]) ?? Obj(parts[i], parent).transform;
			Text(parts[parts.Length - 1], parent);
		}
		return prefabs[key] = Asset(root);
	}
	/// <summary>A copy of a button prefab whose first child gets extra planes (and a renderer of its own when faceRenderer).</summary>
	GameObject Variant(GameObject prefab, bool faceRenderer, params string[] planes)
	{
		string key = "variant|" + prefab.GetHashCode() + "|" + faceRenderer + "|" + string.Join("|", planes);
		if (prefabs.TryGetValue(key, out var known)) return known;
		var copy = CopyOf(prefab);
		var face = copy.transform.GetChild(0);
		if (faceRenderer) Add<Renderer>(face.gameObject);
		foreach (var plane in planes) Plane(plane, face);
		return prefabs[key] = Asset(copy);
	}

	/// <summary>A copy of a button prefab to build on (an asset once Asset is called on it); its first child is the face.</summary>
	static GameObject CopyOf(GameObject prefab)
	{
		var copy = (GameObject)UnityEngine.Object.Instantiate(prefab);
		copy.name = "Button";
		return copy;
	}

	public static UIbuttoninfo B(string name, string command, float x, float y, GameObject prefab, float scale = 0.03f)
	{
		return new UIbuttoninfo { name = name, command = command, x = x, y = y, prefab = prefab.transform, scale = new Vector3(scale, scale, scale) };
	}

	/// <summary>A screen: a child of the StateManager named after its state type, with the state script, a StateUI and the screen's own camera spot.</summary>
	public T State<T>(params UIbuttoninfo[] buttons) where T : StateBase
	{
		var go = Obj(typeof(T).Name, stateManager.transform);
		var spot = Obj(typeof(T).Name + "Camera", null, 40 * ++screens, 20, 0);
		spot.transform.rotation = Quaternion.Euler(90, 0, 0);
		var cam = Add<Camera>(spot);
		cam.enabled = false;
		var state = Add<T>(go);
		var ui = Add<StateUI>(go);
		ui.cam = cam;
		ui.buttons = buttons;
		return state;
	}
	public static StateUI UI(Component state) { return (StateUI)state.GetComponent(typeof(StateUI)); }

	void Core()
	{
		levelLocator = Obj("LevelCarouselLocator").transform;
		mainCamera = Obj("Main Camera", null, 0, 20, 0);
		mainCamera.tag = "MainCamera";
		mainCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		Add<Camera>(mainCamera);
		Add<AudioListener>(mainCamera);
		Add<TargetLocator>(mainCamera);
		Add<MoveCameras>(mainCamera);
		var tilting = Add<CameraTilting>(mainCamera);
		tilting.enabled = false;
		tilting.rotPoint = levelLocator;
		Add<ScreenOverlay>(mainCamera).enabled = false;
		Add<GrayscaleEffect>(mainCamera).enabled = false;
		Add<SepiaToneEffect>(mainCamera).enabled = false;

		var splash = Obj("SplashCamera");
		Add<Camera>(splash);
		var sequence = Add<SplashSequence>(splash);
		sequence.publisherLogo = sequence.developerLogo = sequence.developerLogo2 = sequence.blackPixel = new Texture();

		grid = Obj("grid", null, 0, -1, 0);
		Add<GridElevator>(grid);
		Obj("SingleGrids");

		Add<SfxClips>(Obj("SfxClips"));
		Add<MusicClips>(Obj("MusicClips"));

		stateManager = Obj("StateManager");
		var manager = Add<StateManager>(stateManager);
		manager.enabled = false;
		var floating = Obj("FloatingGrid");
		Plane("plane", floating.transform);
		manager.floatingGrid = Asset(floating);
		manager.gridGroup = new[] { Obj("GridGroup0"), Obj("GridGroup1"), Obj("GridGroup2") };
		manager.adWall = new[] { Obj("AdWallLeft"), Obj("AdWallMiddle"), Obj("AdWallRight") };
		foreach (var wall in manager.adWall) { Add<ArenaScreen>(wall); Plane("screen", wall.transform); }
		var notifier = Obj("iCloudUpdateNotifier");
		Text("row1", notifier.transform);
		Text("row2", notifier.transform);
		notifier.SetActiveRecursively(false);
		manager.iCloudUpdateNotifier = notifier;
	}
}
