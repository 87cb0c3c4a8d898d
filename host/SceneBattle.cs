// The host's scene, part: the battle (GameState with its HUD and UI, the prefabs it spawns, the level prefab and the table theme).
using UnityEngine;

public partial class Scene
{
	/// <summary>
	/// Theme sets ballPrefab each time it runs, so once the theme loop is done it holds the ball of
	/// the last theme built, "night". levelPrefab is read later by EditorScreens, which Build calls
	/// after this method.
	/// </summary>
	public GameObject levelPrefab, ballPrefab;

	/// <summary>
	/// The order here matters. Theme must be registered before LevelPrefab loads "themes/default",
	/// and ballPrefab must exist before the BallSplitter pickup reads it. QuickBattleState must
	/// already exist, which holds because Build calls MenuScreens first.
	/// </summary>
	partial void BattleScreens()
	{
		// Button caches by key ("Button|text" here), so plain is the same prefab every time it is
		// asked for, in this screen and the others. The Stars button's second request also gets it
		// back.
		var plain = Button("Button", "text");
		// One progress prefab serves both the time bar and the coin bar.
		var progress = ProgressBar();
		var game = State<GameState>(
			B("Tap1", "tap1", 0.15f, 0.12f, plain), B("Tap2", "tap2", 0.85f, 0.12f, plain),
			B("Tap3", "tap3", 0.15f, 0.88f, plain), B("Tap4", "tap4", 0.85f, 0.88f, plain),
			B("Pause", "pause", 0.93f, 0.5f, plain), B("PauseBar", "pausebar", 0.5f, 0.75f, plain),
			B("Info", "info", 0.5f, 0.62f, plain), B("Description", "description", 0.5f, 0.55f, plain),
			B("Quit", "Quit", 0.3f, 0.3f, plain), B("Continue", "continue", 0.7f, 0.3f, plain),
			B("Restart", "restart", 0.7f, 0.18f, plain), B("Accept", "Accept", 0.5f, 0.42f, plain),
			B("Audio", "audio", 0.5f, 0.18f, Toggle<AudioToggle>()), B("Bump", "Bump", 0.07f, 0.5f, plain),
			B("Clock", "clock", 0.07f, 0.3f, plain), B("Stars", "stars", 0.07f, 0.7f, Button("Button", "text")),
			B("TimeProgress", "time", 0.5f, 0.96f, progress), B("CoinProgress", "coins", 0.5f, 0.04f, progress),
			B("Vs", "vs", 0.3f, 0.55f, Variant(Button("Button"), false, "GUIPlaneHuman", "GUIPlaneComp")), B("Multiballs", "multiballs", 0.5f, 0.55f, Button("Button", "multiballs")),
			B("Pickups", "pickups", 0.7f, 0.55f, Button("Button", "pickups")));
		// Every GameState button starts inactive.
		foreach (var button in UI(game).buttons) button.active = false;
		UI(game).parent = mainCamera.transform;
		// State placed this camera spot at x = 40 × screen count. It is moved to 5 units above the
		// table centre and shared as the locator of CameraTilting and GameHud, so both read one
		// transform.
		var spot = UI(game).cam.transform;
		spot.position = new Vector3(0, 5, 0);
		Add<BallSpawner>(Obj("BallSpawner", game.transform));
		// The pickup list is filled only at the end of this method, after the themes have set
		// ballPrefab.
		var pickups = Add<PickupSpawnLogic>(game.gameObject);
		var camera = mainCamera.GetComponent<CameraTilting>();
		camera.cameraLocator = spot;

		game.coolText = CoolText();
		game.pressAnyText = Asset(Text("PressAnyText", null, "Tap to continue").gameObject);
		game.coinText = CoinText();
		// The effect arrays are empty rather than null. The fail material is white at half alpha.
		var icon = Add<StarIcon>(Plane("StarIcon", null).gameObject);
		icon.appearEffects = new ParticleSystem[0];
		icon.legacyAppearEffects = new ParticleRenderer[0];
		icon.failMaterial = new Material(Shader.Find("Diffuse")) { name = "starFail", color = new Color(1, 1, 1, 0.5f) };
		icon.myGlows = new[] { Plane("glow1", icon.transform), Plane("glow2", icon.transform) };
		icon.transformationParticle = Asset(Add<ParticleRenderer>(Obj("StarTransformation")));
		game.starIcon = Asset(icon.gameObject);
		// The black plane rides on the main camera, 0.35 units in front of it.
		var black = Plane("BlackPlane", mainCamera.transform);
		black.transform.localPosition = new Vector3(0, 0, 0.35f);
		Add<FadeAway>(black.gameObject);
		game.blackPlane = black.gameObject;
		game.ballDestroyEffect = Asset(Add<ParticleRenderer>(Obj("BallDestroyEffect")));
		// Builds locators as children of GameState at height 1. For example, at("CoolTextP1", 0,
		// -1) gives local (0, 1, -1), on P1's half, where z < 0.
		Transform at(string name, float x, float z) { return Obj(name, game.transform, x, 1, z).transform; }
		game.coolTextLocatorSolo = at("CoolTextSolo", 0, 0);
		game.coolTextLocatorP1 = at("CoolTextP1", 0, -1);
		game.coolTextLocatorP2 = at("CoolTextP2", 0, 1);
		// the medals appear in front of the camera (they ride on it to the missions screen, see StarIcon.Awake)
		game.starLocatorA = Obj("StarA", mainCamera.transform, -0.6f, 0, 2).transform;
		game.starLocatorB = Obj("StarB", mainCamera.transform, 0, 0, 2).transform;
		game.starLocatorC = Obj("StarC", mainCamera.transform, 0.6f, 0, 2).transform;
		// The coin texts sit half a unit toward each player's end: P1 at z -0.5, P2 at z +0.5.
		game.coinTextLocatorP1 = at("CoinTextP1", 0, -0.5f);
		game.coinTextLocatorP2 = at("CoinTextP2", 0, 0.5f);

		var scoring = Add<Scoring>(game.gameObject);
		var goal = Obj("GoalPlane");
		Add<GoalEffect>(goal);
		Add<Renderer>(goal);
		scoring.goalPlane = Asset(goal);
		// The goal plane is a separate asset; only its locator rides on the camera, 1 unit in
		// front.
		scoring.goalPlaneLocator = Obj("GoalPlaneLocator", mainCamera.transform, 0, 0, 1).transform;

		var hud = Add<GameHud>(Obj("GameHud", game.transform));
		// The two energy locators mirror each other through the table centre: P1 at (-1.3, 1,
		// -2.7), P2 at (1.3, 1, 2.7).
		hud.P1_ENERGY_LOCATOR = at("EnergyP1", -1.3f, -2.7f);
		hud.P2_ENERGY_LOCATOR = at("EnergyP2", 1.3f, 2.7f);
		hud.cameraLocator = spot;
		var light = Add<EnergyLight>(Plane("EnergyLight", null).gameObject);
		Plane("GlowPlane", light.transform);
		light.orangeGlow = new Material(Shader.Find("Diffuse")) { name = "orangeGlow" };
		light.greenGlow = new Material(Shader.Find("Diffuse")) { name = "greenGlow" };
		// An unlit energy light is dark grey.
		light.turnedOffColor = new Color(0.2f, 0.2f, 0.2f, 1);
		hud.energyLight = Asset(light.gameObject);
		hud.energyBallgoldMat = new Material(Shader.Find("Diffuse")) { name = "gold" };
		hud.energyBallsilverMat = new Material(Shader.Find("Diffuse")) { name = "silver" };
		hud.energyBallbronzeMat = new Material(Shader.Find("Diffuse")) { name = "bronze" };

		// A single info object (P1 green, P2 orange) is registered under both theme paths, so both
		// themes share these colours.
		var colours = Add<info>(Obj("info"));
		colours.P1Cross = new Color(0, 1, 0, 1);
		colours.P2Cross = new Color(1, 0.5f, 0, 1);
		// For each theme name, the four table materials go under "themes/table/<name>/", then
		// info, then the theme prefab under "themes/<name>". Theme is called once per name, so two
		// separate theme objects are built.
		foreach (var name in new[] { "default", "night" })
		{
			foreach (var material in new[] { "griddytexture-glow", "griddytexture-final", "P1E", "P2E" })
				Resources.Register("themes/table/" + name + "/" + material, new Material(Shader.Find("Diffuse")) { name = material });
			Resources.Register("themes/table/" + name + "/info", colours.gameObject);
			Resources.Register("themes/" + name, Theme(name)); // "night", locked for a new player, is a copy of the default theme
		}
		// LevelPrefab has to come after the loop because it reads the default theme back through
		// Resources.Load.
		levelPrefab = LevelPrefab();
		// The BallSplitter lambda runs now, so it captures the ball from the last Theme call.
		pickups.pickupPrefabs = new[] { Pickup<Bomb>("BombTop", b => { b.playerID = 0; b.healthAmount = 1; }), Pickup<MediPack>("MediPack", m => m.healthAmount = 0),
			Pickup<BallSplitter>("BallSplitter", b => { b.ballPrefab = ballPrefab; b.ballAmount = 1; }), Pickup<Bomb>("BombBottom", b => { b.playerID = 1; b.healthAmount = 1; }) };
		// The Find by name works because State names each screen after its type.
		stateManager.transform.Find("QuickBattleState").GetComponent<QuickBattleState>().levelPrefab = levelPrefab.transform;
	}

	/// <summary>
	/// CopyOf leaves the cached plain button untouched. The result is not cached, so each call
	/// makes a new prefab.
	/// </summary>
	GameObject ProgressBar()
	{
		var prefab = CopyOf(Button("Button", "text"));
		var bar = Add<ProgressBarLogic>(Obj("progress", prefab.transform.GetChild(0)));
		// The "bar" child is the transform whose x scale ProgressBarLogic sets from the value.
		bar.bar = Plane("bar", bar.transform).transform;
		return Asset(prefab);
	}

	GameObject CoolText()
	{
		// The "bg" text is a child of the cool text. The description plane is a separate asset.
		var text = Text("CoolText", null);
		var bg = Text("bg", text.transform);
		var cool = Add<CoolText>(text.gameObject);
		cool.bg = bg.gameObject;
		cool.descriptionPlane = Asset(Plane("DescriptionPlane", null).gameObject);
		return Asset(text.gameObject);
	}

	GameObject CoinText()
	{
		var coin = Add<CoinText>(Obj("CoinText"));
		Text("amount", coin.transform);
		coin.coinPlane = Asset(Plane("CoinPlane", null).gameObject);
		return Asset(coin.gameObject);
	}

	/// <summary>
	/// Each pickup is scaled to 0.3 and carries PickupLogic plus the component T. setup configures
	/// T before the asset is made, so its values are kept in the prefab.
	/// </summary>
	GameObject Pickup<T>(string name, System.Action<T> setup) where T : Component
	{
		var pickup = Obj(name);
		pickup.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
		Add<PickupLogic>(pickup);
		setup(Add<T>(pickup));
		var sphere = Add<SphereCollider>(pickup);
		sphere.isTrigger = true;
		Plane("GUIplane", pickup.transform);
		return Asset(pickup);
	}

	/// <summary>A table theme: one child per element type the level files name, each with Object (its logic) and EditorCollision (EditorElement).</summary>
	GameObject Theme(string name)
	{
		var theme = Obj(name);
		// The ball is made without a parent, so it is its own asset and not one of the theme's
		// children.
		var ball = Obj("Ball");
		ball.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		Add<Renderer>(ball);
		Add<SphereCollider>(ball);
		Add<Rigidbody>(ball);
		var logic = Add<BallLogic>(ball);
		logic.shadow = Plane("shadow", ball.transform).transform;
		var spark = Obj("spark", ball.transform);
		Add<ParticleEmitter>(spark);
		Add<SparkScript>(spark);
		logic.sparkParticle = spark;
		ballPrefab = Asset(ball);

		foreach (var side in new[] { "P1", "P2" })
		{
			// Element returns the Object child, so the hole logic, its spawn point and the flipper
			// joint hang under Object, not under the element's root.
			var hole = Element(theme, "BallHole" + side, 0.4f);
			var holeLogic = Add<BallHoleLogic>(hole);
			holeLogic.ballPrefab = ballPrefab;
			holeLogic.spawnPoint = Obj("SpawnPoint", hole.transform, 0, 0.1f, 0.3f).transform;

			var flipper = Element(theme, "Flipper" + side, 0.5f);
			var joint = Obj("Joint", flipper.transform);
			Add<Renderer>(joint);
			Box(joint, 0.6f, 0.2f, 0.15f);
			Add<Rigidbody>(joint).isKinematic = true;
			Add<HingeJoint>(joint);
			Add<FlipperLogic>(joint).flipperRenderer = joint.GetComponent<Renderer>();
			// The AI range is a trigger sphere of radius 0.6 under the kinematic, hinged flipper
			// joint.
			var range = Obj("AIrange", joint.transform);
			var trigger = Add<SphereCollider>(range);
			trigger.isTrigger = true;
			trigger.radius = 0.6f;
			Add<AILogic>(range);
		}
		// This single Sparks asset is shared by all three bumpers and, twice, by the breakable
		// wall.
		var sparks = Asset(Add<ParticleEmitter>(Obj("Sparks")).gameObject);
		// the three bumpers: each pushes a ball that hits it (force 2), with sparks and a flashing glow
		GameObject Pusher<T>(string name, float size, System.Action<T, Renderer> set) where T : Component
		{
			// The glow plane's name matters: GlowCombiner collects renderers whose object name
			// contains "glow".
			var obj = Element(theme, name, size);
			Add<RigidbodyCreator>(obj);
			set(Add<T>(obj), Plane("glow", obj.transform));
			return obj;
		}
		// The collider shapes differ: a sphere for Bumper, a 1×0.3×1 box for BumperTriangle and a
		// 1×0.3×0.2 box for BumperWall. Each sits on Object, whose scale (0.3, 0.4, 0.6)
		// multiplies it.
		Add<SphereCollider>(Pusher<BumperLogic>("Bumper", 0.3f, (logic, glow) => { logic.force = 2; logic.particleEffect = sparks; logic.flashRenderer = glow; }));
		Box(Pusher<BumperTriangleLogic>("BumperTriangle", 0.4f, (logic, glow) => { logic.force = 2; logic.particleEffect = sparks; logic.flashRenderer = glow; }), 1, 0.3f, 1);
		Box(Pusher<BumperWallLogic>("BumperWall", 0.6f, (logic, glow) => { logic.force = 2; logic.particleEffect = sparks; logic.flashRenderer = glow; }), 1, 0.3f, 0.2f);

		var wall = Element(theme, "BreakableWall", 0.6f);
		Box(wall, 1, 0.3f, 0.2f);
		Add<RigidbodyCreator>(wall);
		var breakable = Add<BreakableLogic>(wall);
		breakable.fixedRenderer = Plane("fixed", wall.transform);
		breakable.brokenRenderer = Plane("broken", wall.transform);
		// This glow is under a BreakableLogic object, so GlowCombiner.ReleaseDynamicItems drops it
		// from the combined group.
		breakable.glowPlanes = new[] { Plane("glow", wall.transform) };
		breakable.particleEffect = new[] { sparks, sparks };

		// The coin spawner is built by hand rather than with Element. Its Object is a plane, its
		// editor box is 0.3 on each side, and it is tagged CoinSpawner.
		var spawner = Obj("CoinSpawner", theme.transform);
		spawner.tag = "CoinSpawner";
		Plane("Object", spawner.transform);
		var editor = Obj("EditorCollision", spawner.transform);
		Box(editor, 0.3f, 0.3f, 0.3f);
		editor.layer = LayerMask.NameToLayer("EditorCollisions");
		Add<EditorElement>(editor);
		var coins = Add<CoinSpawnLogic>(spawner.transform.Find("Object").gameObject);
		// One coin effect serves as both the awake and the disappear effect of the orb and the
		// coin.
		var effect = Asset(Add<ParticleRenderer>(Obj("CoinEffect")));
		coins.orb = Coin("Orb", effect);
		coins.coin = Coin("Coin", effect);
		// the editor's list offers "Flipper" (showing FlipperP1); a placed one takes FlipperP1 or P2 by side
		var editorFlipper = (GameObject)Object.Instantiate(theme.transform.Find("FlipperP1").gameObject);
		// The copy is parented last, so "Flipper" is the final child of the theme.
		editorFlipper.name = "Flipper";
		editorFlipper.transform.parent = theme.transform;
		return Asset(theme);
	}

	Transform Coin(string name, ParticleRenderer effect)
	{
		var coin = Obj(name);
		coin.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		Add<Renderer>(coin);
		Add<SphereCollider>(coin).isTrigger = true;
		var logic = Add<Coin>(coin);
		logic.awakeEffect = logic.disappearEffect = effect;
		return Asset(coin).transform;
	}

	/// <summary>An element type of the theme: the root named after it, Object with a renderer (returned) and EditorCollision with EditorElement.</summary>
	static GameObject Element(GameObject theme, string name, float size)
	{
		// size scales Object uniformly. EditorCollision is Object's sibling, so it is not scaled
		// by Object and gets a size × size footprint, 0.3 tall, on the EditorCollisions layer.
		var root = Obj(name, theme.transform);
		var obj = Obj("Object", root.transform);
		Add<Renderer>(obj);
		obj.transform.localScale = new Vector3(size, size, size);
		var editor = Obj("EditorCollision", root.transform);
		Box(editor, size, 0.3f, size);
		editor.layer = LayerMask.NameToLayer("EditorCollisions");
		Add<EditorElement>(editor);
		return obj;
	}

	/// <summary>The level prefab: Elements, the table (layer Table), the table outside, glow combiner and fences, LevelWakeup; its collider tagged Level.</summary>
	GameObject LevelPrefab()
	{
		var root = Obj("Level");
		root.tag = "Level";
		// The root trigger (3×0.2×5) and the table (a unit box scaled 3×0.1×5) both cover x
		// -1.5..1.5 and z -2.5..2.5.
		Box(root, 3, 0.2f, 5).isTrigger = true;
		var level = Add<Level>(root);
		Obj("Elements", root.transform);
		var table = Obj("table", root.transform);
		table.layer = LayerMask.NameToLayer("Table");
		table.transform.localScale = new Vector3(3, 0.1f, 5);
		Box(table);
		Add<Renderer>(table);
		level.table = table;
		Plane("table-outside", root.transform);
		level.glowCombinator = Add<GlowCombiner>(Obj("GlowCombiner", root.transform));
		level.glowFences = Obj("fences", root.transform);
		Plane("fence", level.glowFences.transform);
		// each player's goal: the stand-in physics has no fences, so it takes every ball that leaves that player's half, over the end or a side
		foreach (var player in new[] { PlayerType.P1, PlayerType.P2 })
		{
			var goal = Obj("Goal" + player, root.transform);
			goal.layer = LayerMask.NameToLayer("Ignore Raycast");
			Add<GoalLogic>(goal).player = player;
			// Worked example for P1 (end = -1): the end box is centred at z -3.5 and 2 long,
			// covering z -4.5..-2.5. The side boxes, 2 wide at x ±2.5, cover x 1.5..3.5 (and its
			// mirror) and z -2.5..0. All of them begin at the table's edge.
			float end = player == PlayerType.P1 ? -1 : 1;
			foreach (var (x, z, width, length) in new[] { (0f, 3.5f, 7f, 2f), (-2.5f, 1.25f, 2f, 2.5f), (2.5f, 1.25f, 2f, 2.5f) })
			{
				var box = Box(goal, width, 1, length);
				box.center = new Vector3(x, 0, z * end);
				box.isTrigger = true;
			}
		}
		level.availableThemes = new[] { "default", "night" };
		var theme = (GameObject)Resources.Load("themes/default");
		var data = new System.Collections.Generic.List<elementData>();
		// The editor rule: among the flippers only the copy named "Flipper" is in the editor;
		// every other element is, unless its name ends in "P2". So BallHoleP1 is in and BallHoleP2
		// is out; FlipperP1 is out and Flipper is in.
		foreach (Transform part in theme.transform)
			if (part.name != "Ball") data.Add(new elementData { elementObject = part.gameObject, inEditor = part.name.StartsWith("Flipper") ? part.name == "Flipper" : !part.name.EndsWith("P2") });
		level.data = data.ToArray();
		var wakeup = Add<LevelWakeup>(root);
		wakeup.griddySurface = Plane("griddySurface", root.transform).gameObject;
		wakeup.fadingSurface = Plane("fadingSurface", root.transform).gameObject;
		wakeup.finalSurface = Plane("finalSurface", root.transform).gameObject;
		return Asset(root);
	}
}
