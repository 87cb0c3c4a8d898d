/*
 * Exercises the table editor and the Level files behind it. The first test drives a new player
 * through HostRun.Run to create, name, fill and save a table. It then runs again on the same
 * folder to find the table and read its saved text. The other tests start a Game and build tables
 * with Table from the host's level prefab. They check saving and loading, mirror copies, the
 * gizmo's hit areas and modes, the 3D element list, going back from a theme change, name typing,
 * putting a table on twice, and number format under a comma-decimal culture.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class EditorTests
{
	// main menu → table selection → the user tables
	static readonly string[] UserTables = { "wait 13", "tap 0.5 0.58", "wait 4", "tap 0.7 0.85", "wait 5" };

	[Fact]
	public void PlayerCreatesATableAndFindsItAfterARestart()
	{
		var dir = HostRun.NewDataFolder();
		new Game(dir).Wait(10); // a new player
		string output = HostRun.Run(dir, Steps(UserTables,
			"hold 0.62 0.07", "wait 0.1", "release", "wait 3", "show", // Create on the Template: the settings
			"tap 0.5 0.75", "type " + new string('\b', 8) + "My Table", "tap 0.85 0.1", "wait 2", // Name, OK
			"tap 0.88 0.825", "wait 1", "hold 0.5 0.5", "wait 0.2", "hold 0.3 0.3", "wait 0.2", "release", // a bumper from the list, moved
			"hold 0.2 0.85", "wait 0.1", "release", // a press on the table gives the buttons their input back
			"tap 0.12 0.05", "wait 1", "show", "tap 0.25 0.5", "wait 4", "show")); // Back, Yes
		// The text before the first show is shows[0]. shows[1] to shows[3] are then the settings
		// screen, the Yes question and the state after it.
		var shows = output.Split("> show");
		Assert.Contains("state: EditorState", shows[1]);
		Assert.Contains("button Name [Name] at 0.50 0.75 text=\"Template\"", shows[1]);
		Assert.Contains("button Yes [Yes] at 0.25 0.50", shows[2]);
		Assert.Contains("state: LevelState", shows[3]);
		Assert.DoesNotContain("Exception", output);

		output = HostRun.Run(dir, Steps(UserTables, "show"));
		// After the restart, the user tables list the new table under its typed name.
		Assert.Contains("button LevelName [name] at 0.50 0.79 text=\"My Table\"", output);
		Assert.Contains("button Edit [Edit]", output);
		Assert.Contains("text userMenuText=\"Battery not\\nneeded in\\nuser tables!\"", output);
		new Game(dir);
		string table = PlayerWrapper.loadLevel(PlayerWrapper.getLevelsKeyArray()[0]);
		// The saved text holds the name, id, theme, price 0 and the one bumper. The bumper was
		// moved to about -0.6, -1.1, with turn 0 and no mirror.
		Assert.Matches(@"^name My Table\nid 2101\ntheme default\nprice 0\nelement Bumper -0\.6\d* -1\.1\d* 0 0\n$", table);
	}

	static string[] Steps(string[] first, params string[] more) { return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(first, more)); }

	// A table of the host's level prefab, loaded from a file or a saved user table (and put on the scene when init).
	static Level Table(Game game, string file, int id = -1, bool init = true)
	{
		var level = ((GameObject)Object.Instantiate(game.scene.levelPrefab)).GetComponent<Level>();
		level.fileName = file;
		level.setID(id);
		if (init) level.LoadAndInit(id > 0); else level.Load(id > 0);
		return level;
	}

	[Fact]
	public void SavedTableLoadsBackWithItsElementsMirrorThemeNameAndPrice()
	{
		var game = new Game(HostRun.NewDataFolder());
		PlayerWrapper.saveLevel("2100", "name My  big table\nid 2100\ntheme default\nprice 250\nelement Bumper 0.5 -1 90 0\nelement Flipper -0.6 -1.8 30 1\n");
		var level = Table(game, "2100", 2100);
		// There are three children: the bumper, the flipper and the flipper's mirror copy,
		// although the text lists only two elements.
		Assert.Equal(3, level.transform.Find("Elements").childCount); // the flipper's mirror copy is on the table
		level.levelName += "!";
		level.InitFromScene();
		level.Save();

		var again = Table(game, "2100", 2100, false);
		// The double space survives the round trip, and the "!" added before saving is kept.
		Assert.Equal("My  big table!", again.levelName);
		Assert.Equal("default", again.levelTheme);
		Assert.Equal(250, again.getPrice());
		// Two elements: the mirror copy is not saved as an element of its own.
		Assert.Equal(2, again.elements.length);
		var bumper = (Element)again.elements[0];
		var flipper = (Element)again.elements[1];
		Assert.Equal(("Bumper", 0.5f, -1f, 90f, 0), (bumper.type, bumper.position.x, bumper.position.y, Mathf.Round(bumper.rotation), bumper.mirror));
		Assert.Equal(("Flipper", -0.6f, -1.8f, 30f, 1), (flipper.type, Round(flipper.position.x), Round(flipper.position.y), Mathf.Round(flipper.rotation), flipper.mirror));

		again.Delete(); // removed from the user tables
		Assert.Equal(0, PlayerWrapper.getLevels().length);
	}

	/// <summary>
	/// Rounds to two decimals; for example, -0.604 becomes -60.4, then -60, then -0.6.
	/// </summary>
	static float Round(float f) { return Mathf.Round(f * 100) / 100; }

	[Fact]
	public void MirrorCopyTakesTheMirroredPlaceTurnAndSide()
	{
		var game = new Game(HostRun.NewDataFolder());
		var level = Table(game, "Template");
		var bumper = level.CreateElement("Bumper");
		bumper.element.position = new Vector3(0.8f, 0.05f, -1.2f);
		bumper.@object.localRotation = Quaternion.Euler(0, 30, 0);
		var copy = level.CreateMirrorElement(bumper, 0);
		// Index 0 is unused. The bumper sits at (0.8, -1.2), turned 30 degrees. Mode 1 flips x and
		// turns it to 180 - 30 = 150. Mode 2 flips z and gives -30 = 330. Mode 3 flips both,
		// giving 180 + 30 = 210.
		var expected = new[] { (0f, 0f, 0f), (-0.8f, -1.2f, 150f), (0.8f, 1.2f, 330f), (-0.8f, 1.2f, 210f) };
		for (int mode = 1; mode <= 3; mode++)
		{
			Level.UpdateMirrorObject(copy, bumper.@object, mode, "default");
			var at = copy.element.localPosition;
			Assert.Equal(expected[mode], (Round(at.x), Round(at.z), Mathf.Round(copy.@object.localRotation.eulerAngles.y)));
		}

		var flipper = level.CreateElement("Flipper");
		flipper.element.position = new Vector3(-0.6f, 0.05f, -1.8f);
		var other = level.CreateMirrorElement(flipper, 0);
		Level.UpdateMirrorObject(other, flipper.@object, 2, "default");
		Assert.Equal(Owner.P2, other.owner); // the copy on the far side is P2's flipper
	}

	[Fact]
	public void GizmoHitsItsRingsAndMarksAndKeepsItsModeUntilReleased()
	{
		new Game(HostRun.NewDataFolder());
		var gizmo = new EditorGizmo(new Texture(), new Texture(), new Texture(), new Texture[5], new Texture(), 110, 70, 1);
		// The gizmo is centred at (200, 400). The inner area takes a point 50 away but not one 75
		// away. The outer ring takes 75 but neither 50 nor 115. The erase and mirror marks sit 125
		// above and 125 below the centre.
		gizmo.SetPosition(200, 400);
		Assert.True(gizmo.IsHitInner(250, 400));
		Assert.False(gizmo.IsHitInner(275, 400));
		Assert.True(gizmo.IsHitOuter(275, 400));
		Assert.False(gizmo.IsHitOuter(250, 400));
		Assert.False(gizmo.IsHitOuter(315, 400));
		Assert.True(gizmo.IsHitErase(200, 275)); // the erase mark above, the mirror mark below
		Assert.False(gizmo.IsHitErase(200, 525));
		Assert.True(gizmo.IsHitMirror(200, 525));
		Assert.False(gizmo.IsHitMirror(230, 525));

		// Each press clears the mode before updating it, so every mode below comes from a single
		// press.
		GizmoModeType Press(float x, float y) { gizmo.ResetMode(); gizmo.UpdateMode(x, y); return gizmo.GetMode(); }
		gizmo.setActions(true, true, true, true, true);
		Assert.Equal(GizmoModeType.TRANSLATE, Press(200, 400));
		gizmo.UpdateMode(275, 400); // dragging on keeps the mode
		Assert.Equal(GizmoModeType.TRANSLATE, gizmo.GetMode());
		Assert.Equal(GizmoModeType.ROTATE, Press(275, 400));
		Assert.Equal(GizmoModeType.ERASEPRESSED, Press(200, 275));
		Assert.Equal(GizmoModeType.MIRRORPRESSED, Press(200, 525));
		Assert.Equal(GizmoModeType.NONE, Press(400, 100));
		// With all five actions off, no press picks a mode, even on the areas that gave one above.
		gizmo.setActions(false, false, false, false, false);
		Assert.Equal(GizmoModeType.NONE, Press(200, 400));
		Assert.Equal(GizmoModeType.NONE, Press(275, 400));
		Assert.Equal(GizmoModeType.NONE, Press(200, 275));
		Assert.Equal(GizmoModeType.NONE, Press(200, 525));
	}

	[Fact]
	public void ElementListOfOneItemIsCreatedAndShown()
	{
		new Game(HostRun.NewDataFolder());
		var list = new Prank3DList(Camera.main, new Vector2(0.88f, 0.95f), false, (GameObject)Resources.Load("themes/default"), new[] { "Bumper" },
			new GameObject("owner"), null, new GameObject("background").transform);
		list.createList();
		list.show();
		// The list counts as shown when the Bumper copy under the 3DList object is active.
		Assert.True(GameObject.Find("3DList/Bumper(Clone)").active);
	}

	[Fact]
	public void ThemeChangedTwiceGoesBackToTheFirstOnNo()
	{
		var dir = HostRun.NewDataFolder();
		new Game(dir).Wait(10); // a new player
		PlayerWrapper.addUnlockedTheme("night");
		var game = new Game(dir);
		foreach (var step in Steps(UserTables, "hold 0.62 0.07", "wait 0.1", "release", "wait 3")) game.Run(step); // Create on the Template: the settings
		var walls = new GameObject("griddywalls-final"); // the table's walls take the theme's material
		walls.transform.parent = EditorHud.level.transform.Find("table-outside");
		var look = (Renderer)walls.AddComponent(typeof(Renderer));
		foreach (var step in new[] { "tap 0.4 0.325", "tap 0.135 0.325", "tap 0.85 0.1", "wait 1", "tap 0.12 0.05", "wait 1", "tap 0.5 0.5", "wait 1" })
			game.Run(step); // the themes night, then default again; OK, Back, No
		// After No, the editor is left for LevelState. The walls' material is once again the
		// default theme's, the very same object.
		Assert.IsType<LevelState>(StateManager.instance.GetCurrentState());
		Assert.Same(Resources.Load("themes/table/default/griddytexture-final"), look.sharedMaterial);
	}

	[Fact]
	public void TypedNameStopsAtTwentyCharactersAndBackspaceEmptiesIt()
	{
		var game = new Game(HostRun.NewDataFolder());
		game.Wait(10);
		EditorHud.level = Table(game, "Arena");
		StateManager.instance.SetState(typeof(EditorState), "CREATE");
		game.Wait(2);
		var hud = (EditorHud)GameObject.Find("EditorState/EditorHud").GetComponent(typeof(EditorHud));
		hud.StartLevelNaming();
		game.Run("type " + new string('\b', 6) + "ABCDEFGHIJKLMNOPQRSTUVWXY"); // Arena, and one more
		// Only twenty characters are kept: typing stops at T, and the 21st letter U and those
		// after it are dropped.
		Assert.Equal("ABCDEFGHIJKLMNOPQRST", EditorHud.level.levelName);
		game.Run("type x"); // Enter ended the typing
		Assert.Equal("ABCDEFGHIJKLMNOPQRST", EditorHud.level.levelName);
		hud.StartLevelNaming();
		// This sends 21 backspaces to a 20-character name; the extra one on the empty name must
		// leave it empty and log no error.
		game.Run("type " + new string('\b', 21));
		Assert.Equal("", EditorHud.level.levelName);
		Assert.Equal(0, Engine.errors);
	}

	[Fact]
	public void TablePutOnAgainKeepsItsFlippersAndOnlyItsOwnCoinSpawner()
	{
		var game = new Game(HostRun.NewDataFolder());
		var arena = Table(game, "Arena");
		var twins = Table(game, "Twins");
		// spawnCoins gives 1 for Twins, both before and after init puts the same elements on again
		// in the same frame.
		Assert.Equal(1, twins.spawnCoins(5, true));
		twins.init(); // the same elements again, in the same frame
		Assert.Equal(1, twins.spawnCoins(5, true));
		game.Frame();
		// After a frame, Arena's coin spawner is still there, and Twins has its 4 flippers rather
		// than twice as many.
		Assert.True(arena.transform.Find("Elements/CoinSpawner"));
		Assert.Equal(4, twins.transform.Find("Elements").GetComponentsInChildren(typeof(FlipperLogic)).Length);
	}

	[Fact]
	public void TableLoadsAndSavesWithDotsOnACommaDecimalDevice()
	{
		var game = new Game(HostRun.NewDataFolder());
		PlayerWrapper.saveLevel("2100", "name T\nid 2100\ntheme default\nprice 0\nelement Bumper 0.5 -1.25 90.5 0\n");
		var culture = CultureInfo.CurrentCulture;
		// de-DE writes a half as 0,5. The test checks that the table text is read and written with
		// dots under such a culture, and finally restores the culture for later tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			var level = Table(game, "2100", 2100);
			var bumper = (Element)level.elements[0];
			Assert.Equal((0.5f, -1.25f, 90.5f), (bumper.position.x, bumper.position.y, bumper.rotation));
			level.Save();
			Assert.EndsWith("element Bumper 0.5 -1.25 90.5 0\n", PlayerWrapper.loadLevel("2100"));
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}
}
