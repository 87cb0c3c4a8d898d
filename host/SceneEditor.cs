// The host's scene, part: the table editor (EditorState with EditorHud, its UI and Inspector values).
using UnityEngine;

public partial class Scene
{
	partial void EditorScreens()
	{
		var plain = Button("Button", "text");
		var editor = State<EditorState>(
			B("Back", "Back", 0.12f, 0.05f, plain), B("Start", "Start", 0.37f, 0.05f, plain),
			B("Zoom", "Zoom", 0.62f, 0.05f, plain), B("Settings", "Settings", 0.87f, 0.05f, plain),
			B("Yes", "Yes", 0.25f, 0.5f, plain), B("No", "No", 0.5f, 0.5f, plain), B("Cancel", "Cancel", 0.75f, 0.5f, plain),
			B("Text", "text", 0.5f, 0.62f, plain), B("Xp", "xp", 0.8f, 0.93f, Button("MoneyButtonPrefab", "money")),
			B("Audio", "audio", 0.15f, 0.1f, Toggle<AudioToggle>()), B("Name", "Name", 0.5f, 0.75f, NameButton()),
			B("OK", "OK", 0.85f, 0.1f, plain));
		foreach (var button in UI(editor).buttons) { button.active = false; button.scale *= 8.7f; }
		// the element list (Prank3DList) is sized for a near plane 3 units tall: buttons and list sit there, in front of the table
		UI(editor).cam.nearClipPlane = 2.6f;
		UI(editor).parent = mainCamera.transform;
		var spot = UI(editor).cam.transform;
		spot.position = new Vector3(0, 5, 0);

		var hud = Add<EditorHud>(Obj("EditorHud", editor.transform));
		hud.gameObject.active = false;
		hud.skin = new GUISkin();
		hud.translationTextureUpDown = hud.translationTextureLeftRight = hud.rotationTexture = hud.eraseTexture = hud.fadeTexture = new Texture();
		hud.mirrorTextures = new[] { new Texture(), new Texture(), new Texture(), new Texture(), new Texture() };
		hud.levelPrefab = levelPrefab;
		hud.cameraLocator = spot;
		hud.cameraCloseLocator = Obj("EditorCloseCamera", null, 0, 3.5f, 0).transform;
		hud.cameraCloseLocator.rotation = spot.rotation;
		var beam = Obj("Beam");
		Add<LineRenderer>(beam);
		hud.beamPrefab = Asset(beam).transform;
		hud.prank3dlistBackground = Asset(Plane("ListBackground", null).gameObject).transform;
		Resources.Register("menutextures/defaultmenu", new Texture2D(1, 1, TextureFormat.ARGB32, false));
	}

	/// <summary>The Name button: its face is the LevelNameButton whose colour marks typing.</summary>
	GameObject NameButton()
	{
		var prefab = CopyOf(Button("LevelNameButton", "text"));
		Add<Renderer>(prefab.transform.GetChild(0).gameObject);
		return Asset(prefab);
	}
}
